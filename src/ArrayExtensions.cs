/// <summary>
/// Returns the index of the first element that Equals the item, or -1.
/// </summary>
public static class ArrayExtensions {
    public static int IndexOf<T>(this T[] arr, T item) {
        for (int i = 0; i < arr.Length; i++) {
            if (Equals(arr[i], item)) return i;
        }
        return -1;
    }
}
