/*
 * Shortens a number for display. Values below 10^pPowOfTen are rounded to two decimals. Larger
 * values are scaled to three significant digits and given a suffix picked from their power of ten.
 */
using System;

public static class FormatNumberUtil {

    public static string Format (float currencyNumber, int pPowOfTen = 3) {
        // Digit count minus one, e.g. 12345 gives 4.
        int powerOfTen = (int) Math.Floor (Math.Log10 (currencyNumber));
        if (powerOfTen < pPowOfTen) {
            currencyNumber = (float) Math.Round(currencyNumber, 2);
            return currencyNumber + "";
        }
        string suffix = obtainSuffix (powerOfTen);
        float result;

        string toShow;
        // The remainder picks where the decimal point falls in its group of three: 1234 (power 3)
        // gives "1.23 K", 12345 (power 4) gives "12.3 K", and 123456 (power 5) gives "123 K".
        switch (powerOfTen%3) {
        case 1:
            result = currencyNumber/(float)Math.Pow (10, powerOfTen - 1);
            toShow = result.ToString ("00.0") + suffix ;
            break;
        case 2:
            result = currencyNumber/(float)Math.Pow (10, powerOfTen - 2);
            toShow = result.ToString ("000") + suffix;
            break;
        default:
            result = currencyNumber/(float)Math.Pow (10, powerOfTen);
            toShow = result.ToString ("0.00") + suffix;
            break;
        }
        return toShow;
    }

    /// <summary>
    /// Each suffix covers three powers of ten; powers of 39 and above, or below 3, fall through to
    /// "max".
    /// </summary>
    private static string obtainSuffix (float powerOfTen) {
        if (powerOfTen >= 3 & powerOfTen < 6) {
            return " K";
        }

        if (powerOfTen >= 6 & powerOfTen < 9) {
            return " M";
        }

        if (powerOfTen >= 9 & powerOfTen < 12) {
            return " B";
        }

        if (powerOfTen >= 12 & powerOfTen < 15) {
            return " T";
        }

        if (powerOfTen >= 15 & powerOfTen < 18) {
            return " Q";
        }

        if (powerOfTen >= 18 & powerOfTen < 21) {
            return "QQ";
        }

        if (powerOfTen >= 21 & powerOfTen < 24) {
            return "S";
        }

        if (powerOfTen >= 24 & powerOfTen < 27) {
            return "SS";
        }

        if (powerOfTen >= 27 & powerOfTen < 30) {
            return "O";
        }

        if (powerOfTen >= 30 & powerOfTen < 33) {
            return "N";
        }

        if (powerOfTen >= 33 & powerOfTen < 36) {
            return "D";
        }

        if (powerOfTen >= 36 & powerOfTen < 39) {
            return "U";
        }

        return "max";
    }
}
