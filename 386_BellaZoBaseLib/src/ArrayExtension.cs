/*
 * Converts between rectangular two-dimensional arrays and jagged arrays of arrays, copying each
 * element one at a time in either direction.
 */
using System;
using System.Linq;
using System.Resources;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public static class ArrayExtension
    {
        public static T[][] ToJagged<T>(this T[,] mArray)
        {
            // The first dimension becomes the outer index, so a [2,3] array turns into 2 inner
            // arrays of length 3 each.
            int width = mArray.GetLength(0);
            int height = mArray.GetLength(1);

            T[][] jagged = new T[width][];

            for (int row = 0; row < width; row++)
            {
                jagged[row] = new T[height];

                for (int col = 0; col < height; col++)
                {
                    jagged[row][col] = mArray[row, col];
                }
            }

            return jagged;
        }


        public static T[,] ToMultiD<T>(this T[][] jArray)
        {
            var width = jArray.Count();
            // The matrix is as wide as the longest row, so shorter rows leave their trailing cells
            // at default(T); rows of lengths 2 and 4 give a [2,4] matrix. Max throws on an empty
            // outer array.
            var height = jArray.Select(x => x.Count()).Max(); // seq longest

            var matrix = new T[width, height];

            for (int row = 0; row < width; row++)
            {
                for (int col = 0; col < jArray[row].Length; col++)
                {
                    matrix[row, col] = jArray[row][col];
                }
            }

            return matrix;
        }


    }
}
