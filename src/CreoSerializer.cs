/*
 * Turns a Creo or ExportCreo into a flat string of "key_value;" pairs and parses such a string
 * back into an ExportCreo. Both serialize overloads append the same eight fields in the same order
 * through put, each under a one- or two-letter key. toCreo scans the string one character at a
 * time. It collects key characters until an underscore, then value characters until a semicolon,
 * and files each value in a fixed slot chosen by its key. Only the key, id, name, level, rank and
 * color slots reach the returned ExportCreo.
 */
using System;

public class CreoSerializer {
    const string KEY = "k";
    const string ID = "i";
    const string NAME = "n";
    const string LEVEL = "l";
    const string RANK = "r";
    const string ALT_COLOR = "c";
    const string LOYALTY = "ly";
    const string PRESTIGE = "p";

    public CreoSerializer(){}

    public static string serialize (Creo pCreo) {
        if (pCreo == null) {
            return null;
        }

        string serializedCreo = string.Empty;
        // Keeps only the first 12 characters of the key; Substring throws
        // ArgumentOutOfRangeException if the key is shorter than 12.
        serializedCreo = put(KEY, pCreo.key.Substring(0, 12), serializedCreo);
        // The id is written as its integer value, which toCreo later uses as an index into
        // ECreo_ID_Helper.GetValues().
        serializedCreo = put(ID, ((int) pCreo.id) + "", serializedCreo);
        serializedCreo = put(NAME, pCreo.name + "", serializedCreo);
        serializedCreo = put(LEVEL, pCreo.level + "", serializedCreo);
        serializedCreo = put(RANK, pCreo.rank + "", serializedCreo);
        serializedCreo = put(ALT_COLOR, pCreo.color + "", serializedCreo);
        serializedCreo = put(LOYALTY, pCreo.loyalty + "", serializedCreo);
        serializedCreo = put(PRESTIGE, pCreo.prestige + "", serializedCreo);

        return serializedCreo;
    }

    public static string serialize (ExportCreo pCreo) {
        if (pCreo == null) {
            return null;
        }

        string serializedCreo = string.Empty;
        serializedCreo = put(KEY, pCreo.key.Substring(0, 12), serializedCreo);
        serializedCreo = put(ID, ((int) pCreo.id) + "", serializedCreo);
        serializedCreo = put(NAME, pCreo.getName() + "", serializedCreo);
        serializedCreo = put(LEVEL, pCreo.level + "", serializedCreo);
        serializedCreo = put(RANK, pCreo.rank + "", serializedCreo);
        serializedCreo = put(ALT_COLOR, pCreo.color + "", serializedCreo);
        serializedCreo = put(LOYALTY, pCreo.loyalty + "", serializedCreo);
        serializedCreo = put(PRESTIGE, pCreo.prestige + "", serializedCreo);

        return serializedCreo;
    }

    /// <summary>
    /// Appends one pair, so put("l", "5", "k_abc;") gives "k_abc;l_5;". Parsing in toCreo relies on
    /// values containing neither "_" nor ";".
    /// </summary>
    static string put (string pKey, string pValue, string pOriginal) {
        return pOriginal += pKey + "_" + pValue + ";";
    }

    public static ExportCreo toCreo (string pSerializedCreo) {
        if (pSerializedCreo == null) {
            return null;
        }

        // A null value means the parser is still reading a key. Once an underscore is seen, value
        // is non-null and characters go to the value instead.
        string value = null;
        string key = string.Empty;
        string[] creoProperties = new string[8];
        // For "k_abc;l_5;" this stores "abc" in slot 0 and "5" in slot 3; unrecognised keys are
        // read and then dropped.
        for (int i = 0; i < pSerializedCreo.Length; i++) {
            string aCharacter = pSerializedCreo.Substring(i, 1);
            if (aCharacter.Equals(";")) {
                if (key.Equals(KEY)) {
                    creoProperties [0] = value;
                } else if (key.Equals(ID)) {
                    creoProperties [1] = value;
                } else if (key.Equals(NAME)) {
                    creoProperties [2] = value;
                } else if (key.Equals(LEVEL)) {
                    creoProperties [3] = value;
                } else if (key.Equals(RANK)) {
                    creoProperties [4] = value;
                } else if (key.Equals(ALT_COLOR)) {
                    creoProperties [5] = value;
                } else if (key.Equals(LOYALTY)) {
                    creoProperties [6] = value;
                }else if (key.Equals(PRESTIGE)) {
                    creoProperties [7] = value;
                }

                // Resets to key mode for the next pair. Characters after the last ";" are never
                // stored.
                value = null;
                key = string.Empty;
            } else if (aCharacter.Equals("_")) {
                // Starts an empty value, so any later underscore in the same pair discards what
                // was collected before it.
                value = string.Empty;
            } else if (value == null) {
                key += aCharacter;
            } else {
                value += aCharacter;
            }
        }

        // int.Parse throws if the id, level or rank slot was never filled (null) or is not
        // numeric.
        return new ExportCreo (ECreo_ID_Helper.GetValues () [int.Parse (creoProperties [1])], creoProperties [0], int.Parse (creoProperties [3]), int.Parse (creoProperties [4]), EAltColor_Helper.ValueOf (creoProperties [5]), creoProperties [2]);
    }
}
