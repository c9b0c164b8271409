using UnityEngine;

public class ArrayUtility
{
    /// <summary>
    /// Shuffles the array in place (Fisher-Yates) with the engine's Random.
    /// </summary>
    public static void ShuffleArray<T>(T[] array)
    {
        for (int i = array.Length - 1; i > 0; i--)
        {
            // Int Range excludes the top, so j is 0..i.
            int j = Random.Range(0, i + 1);
            T temp = array[i];
            array[i] = array[j];
            array[j] = temp;
        }
    }
}
