/*
 * Converts between two-dimensional and jagged arrays, copying each element into newly allocated
 * arrays in both directions.
 */
using System;
using System.Linq;

namespace BellaZo.Base.Lib
{
    public static class ArrayExtension
    {
        public static T[][] ToJagged<T>(this T[,] mArray)
        {
            var length = mArray.GetLength(0);
            var width = mArray.GetLength(1);
            var jArray = new T[length][];
            for (int i = 0; i < length; i++)
            {
                jArray[i] = new T[width];
                for (int j = 0; j < width; j++)
                {
                    jArray[i][j] = mArray[i, j];
                }
            }
            return jArray;
        }

        public static T[,] ToMultiD<T>(this T[][] jArray)
        {
            // The row count comes from the outer length and the column count from the longest row.
            // For example, rows {1,2} and {3} give a 2x2 array whose cell [1,1] keeps default(T).
            // Max throws on an empty outer array.
            var length = jArray.Select(x => x.Count()).Count();
            var width = jArray.Select(x => x.Count()).Max();
            var mArray = new T[length, width];
            for (int i = 0; i < length; i++)
            {
                for (int j = 0; j < jArray[i].Length; j++)
                {
                    mArray[i, j] = jArray[i][j];
                }
            }
            return mArray;
        }



    }
}
