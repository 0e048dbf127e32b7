namespace BellaZo.Documents.Lib
{
	using MelnoFen.Lib;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;

	/// <summary>
	/// Comparateur des objets <see cref="ViewModelChild"/> selon la valeur rapportée par une fonction.
	/// </summary>
	public class ViewModelChildComparer : Comparer<ViewModelChild>
	{
		#region Private Fields

		private readonly ListSortDirection _direction;

		private readonly Func<ViewModelChild, IComparable> _func;

		#endregion

		#region Public Constructors

		/// <summary>
		/// Initialise une nouvelle instance de la classe <see cref="ViewModelChildComparer"/>.
		/// </summary>
		/// <param name="direction">
		/// Ordre de tri.  Choix entre <see cref="ListSortDirection"/> de façon ascendante ou de façon descendante.
		/// </param>
		/// <param name="func">Fonction permettant de rapporter les valeurs à comparer.</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="func" /> ne peut pas être vide (<see langword="null" />).
		/// </exception>
		public ViewModelChildComparer(ListSortDirection direction, Func<ViewModelChild, IComparable> func)
		{
			if (func == null)
			{
				throw new ArgumentNullException(nameof(func));
			}

			_direction = direction;
			_func = func;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Compare deux objets et retourne une valeur indiquant s’ils sont égaux ou si l’un est supérieur à l’autre.
		/// </summary>
		/// <param name="x">Premier objet à comparer.</param>
		/// <param name="y">Deuxième objet à comparer.</param>
		/// <returns>
		/// Valeur signée indiquant la position relative de <paramref name="x" /> et de <paramref name="y" /> dans l’ordre de tri.
		/// </returns>
		/// <remarks><inheritdoc/></remarks>
		public override int Compare(ViewModelChild x, ViewModelChild y)
		{
			// GetViewModelOrder gives 0 for folders and 1 for everything else. Folders and
			// documents therefore never mix. In ascending order folders come first; in descending
			// order documents come first, because the group order is also multiplied by the
			// direction.
			var compareVM = GetViewModelOrder(x).CompareTo(GetViewModelOrder(y));
			var directionFactor = _direction == ListSortDirection.Ascending ? 1 : -1;

			// Si les nœuds ne sont pas de même type, soit le DMS (ViewModelFolder) et les documents (ViewModelDocument),
			// on respecte le tri, sinon on trie en fonction de l'évaluation.
			if (compareVM != 0)
			{
				return compareVM * directionFactor;
			}

			// Document-only selectors return null for folders. Since folders are only compared
			// with folders here, all folders compare equal under those columns and keep no
			// particular order among themselves.
			var valueX = _func.Invoke(x);
			var valueY = _func.Invoke(y);

			// Si valueX = valueY = null, on les considère égaux.
			if (valueX == null && valueY == null)
			{
				return 0;
			}

			// Si valueX = null, valueX passe après valueY dans l'ordre ascendant.
			if (valueX == null)
			{
				return directionFactor;
			}

			// Si valueY = null, valueY passe après valueX dans l'ordre ascendant.
			if (valueY == null)
			{
				return -directionFactor;
			}

			// Quand on compare, et cela peut-être en fonction de l'ordre souhaité,
			// on tiens directement compte du facteur.
			return valueX.CompareTo(valueY) * directionFactor;
		}

		public static ViewModelChildComparer CreateAccountingCircleLinkTimeCreationComparer(ListSortDirection direction)
		{
			// The result is null when vm is not a ViewModelDocument. Whether it is also null when
			// the property itself is empty depends on GetIfNotNull and on the property type.
			return new ViewModelChildComparer(direction, vm => (vm as ViewModelDocument).GetIfNotNull(vmd => vmd.AccountingCircleLinkTimeCreation));
		}

		public static ViewModelChildComparer CreateAccountingCircleLinkUserCreationComparer(ListSortDirection direction)
		{
			return new ViewModelChildComparer(direction, vm => (vm as ViewModelDocument).GetIfNotNull(vmd => vmd.AccountingCircleLinkUserCreation));
		}

		public static ViewModelChildComparer CreateAccountingCircleTimeCreationComparer(ListSortDirection direction)
		{
			return new ViewModelChildComparer(direction, vm => (vm as ViewModelDocument).GetIfNotNull(vmd => vmd.AccountingCircleTimeCreation));
		}

		public static ViewModelChildComparer CreateAccountingCircleUserCreationComparer(ListSortDirection direction)
		{
			return new ViewModelChildComparer(direction, vm => (vm as ViewModelDocument).GetIfNotNull(vmd => vmd.AccountingCircleUserCreation));
		}

		public static ViewModelChildComparer CreateAccountingDateComparer(ListSortDirection direction)
		{
			return new ViewModelChildComparer(direction, vm => (vm as ViewModelDocument).GetIfNotNull(vmd => vmd.AccountingDate));
		}

		public static ViewModelChildComparer CreateAccountingTextComparer(ListSortDirection direction)
		{
			return new ViewModelChildComparer(direction, vm => (vm as ViewModelDocument).GetIfNotNull(vmd => vmd.AccountingText));
		}

		public static ViewModelChildComparer CreateAmountGrossComparer(ListSortDirection direction)
		{
			// The amount is compared as the number Create() reads from the formatted text, not as text.
			return new ViewModelChildComparer(direction, vm => (vm as ViewModelDocument).GetIfNotNull(vmd => vmd.Create().AmountGross));
		}

		public static ViewModelChildComparer CreateDocumentDateComparer(ListSortDirection direction)
		{
			return new ViewModelChildComparer(direction, vm => (vm as ViewModelDocument).GetIfNotNull(vmd => vmd.DocumentDate));
		}

		public static ViewModelChildComparer CreateDocumentNumberComparer(ListSortDirection direction)
		{
			return new ViewModelChildComparer(direction, vm => (vm as ViewModelDocument).GetIfNotNull(vmd => vmd.DocumentNumber));
		}

		public static ViewModelChildComparer CreateHashComparer(ListSortDirection direction)
		{
			return new ViewModelChildComparer(direction, vm => (vm as ViewModelDocument).GetIfNotNull(vmd => vmd.Hash));
		}

		public static ViewModelChildComparer CreateIdComparer(ListSortDirection direction)
		{
			// This selector applies to folders and documents alike, so within each group the
			// values are compared directly.
			return new ViewModelChildComparer(direction, vm => vm.Id);
		}

		public static ViewModelChildComparer CreateNameComparer(ListSortDirection direction)
		{
			return new ViewModelChildComparer(direction, vm => vm.Name);
		}

		public static ViewModelChildComparer CreateSizeComparer(ListSortDirection direction)
		{
			return new ViewModelChildComparer(direction, vm => (vm as ViewModelDocument).GetIfNotNull(vmd => vmd.Size));
		}

		public static ViewModelChildComparer CreateTimeCreationComparer(ListSortDirection direction)
		{
			return new ViewModelChildComparer(direction, vm => vm.TimeCreation);
		}

		public static ViewModelChildComparer CreateUserCreationComparer(ListSortDirection direction)
		{
			return new ViewModelChildComparer(direction, vm => vm.UserCreation);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Rank of the node type. This is the primary sort key, applied before any column value.
		/// </summary>
		private static int GetViewModelOrder(ViewModelChild vm)
		{
			return vm as ViewModelFolder is null ? 1 : 0;
		}

		#endregion
	}
}
