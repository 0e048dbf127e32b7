/*
 * Keeps the elements in a list laid out as an implicit binary tree. The children of index i sit at
 * 2i+1 and 2i+2, and no child compares less than its parent, so the minimum is always at index 0.
 * Insert appends and sifts up; ExtractMin moves the last element to the root and sifts down. Both
 * take logarithmic time.
 */
using System;
using System.Collections.Generic;

namespace BellaZo.Base.Lib
{
	/// <summary>
	/// Min-priority queue on a binary heap: ExtractMin returns the smallest element by its
	/// IComparable ordering.
	/// </summary>
	public class BinaryHeap<T> : IPriorityQueue<T> where T : IComparable
	{
		private readonly List<T> _items = new List<T>();

		public T ExtractMin()
		{
			if (_items.Count == 0)
			{
				throw new InvalidOperationException("Die Warteschlange ist leer.");
			}

			var min = _items[0];
			// The last element fills the hole at the root; if it was the only element, the list is
			// simply left empty. Example: [1,3,2] returns 1, moves 2 to the root and leaves [2,3].
			var last = _items[_items.Count - 1];
			_items.RemoveAt(_items.Count - 1);
			if (_items.Count > 0)
			{
				_items[0] = last;
				SiftDown(0);
			}

			return min;
		}

		public void Insert(T element)
		{
			_items.Add(element);
			SiftUp(_items.Count - 1);
		}

		public bool IsEmpty()
		{
			return _items.Count == 0;
		}

		private void SiftDown(int index)
		{
			while (true)
			{
				var smallest = index;
				var left = 2 * index + 1;
				var right = left + 1;
				if (left < _items.Count && _items[left].CompareTo(_items[smallest]) < 0)
				{
					smallest = left;
				}

				if (right < _items.Count && _items[right].CompareTo(_items[smallest]) < 0)
				{
					smallest = right;
				}

				if (smallest == index)
				{
					return;
				}

				Swap(index, smallest);
				index = smallest;
			}
		}

		private void SiftUp(int index)
		{
			while (index > 0)
			{
				// Example: index 4 has parent (4-1)/2 = 1. The loop stops on equality, so equal
				// elements are never swapped upward.
				var parent = (index - 1) / 2;
				if (_items[index].CompareTo(_items[parent]) >= 0)
				{
					return;
				}

				Swap(index, parent);
				index = parent;
			}
		}

		private void Swap(int a, int b)
		{
			var item = _items[a];
			_items[a] = _items[b];
			_items[b] = item;
		}
	}
}
