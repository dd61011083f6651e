using System.Collections.Generic;

/// <summary>
/// Picks entries at random in proportion to their weights; an entry of weight 0 is never picked.
/// </summary>
public class RandomCollection<T> {
	private readonly List<KeyValuePair<T, double>> entries = new List<KeyValuePair<T, double>>();
	private double total;

	public void Add(T pItem, double pWeight) {
		entries.Add(new KeyValuePair<T, double>(pItem, pWeight));
		total += pWeight;
	}

	public void Clear() {
		entries.Clear();
		total = 0;
	}

	public T Next() {
		double draw = GameManager.random.NextDouble() * total;
		foreach (KeyValuePair<T, double> entry in entries) {
			if (draw < entry.Value) {
				return entry.Key;
			}
			draw -= entry.Value;
		}
		// Rounding can leave the draw at the very end: the last entry with a weight takes it.
		return entries.FindLast(e => e.Value > 0).Key;
	}
}
