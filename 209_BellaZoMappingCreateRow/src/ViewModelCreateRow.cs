/*
 * Holds the editable state of the create-row dialog and keeps its verdict current. Every property
 * change passes through the overridden OnPropertyChanged, which first fills an empty Number from
 * the parent's available rows and then re-runs validation. That validation sets CanAccept and a
 * Status message. Choosing a RowSchema clears Parent and reloads Rows with that schema's available
 * rows, so RowSchemas must be filled before a schema is assigned.
 */
namespace BellaZo.Mapping.CreateRow
{
	using BellaZo.Base.Lib;
	using BellaZo.Mapping.Lib;
	using BellaZo.MelnoFen.Lib;
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;

	public sealed class ViewModelCreateRow : TemplateModel
	{
		readonly ObservableCollection<IRowSchema> _rowSchemas = new ObservableCollection<IRowSchema>();
		readonly ObservableCollection<IRow> _rows = new ObservableCollection<IRow>();
		string _description = string.Empty;
		string _name = string.Empty;
		string _number = string.Empty;
		bool _canAccept;
		IRow _parent;
		IRowSchema _rowSchema;
		string _status;
		Switch _switch;

		public bool CanAccept
		{
			get { return _canAccept; }
			private set
			{
				if(_canAccept != value)
				{
					_canAccept = value;
					OnPropertyChanged("CanAccept");
				}
			}
		}

		public string Description
		{
			get { return _description; }
			set
			{
				if(_description != value)
				{
					_description = value;
					OnPropertyChanged("Description");
				}
			}
		}

		public string Name
		{
			get { return _name; }
			set
			{
				if(_name != value)
				{
					_name = value;
					OnPropertyChanged("Name");
				}
			}
		}

		public string Number
		{
			get { return _number; }
			set
			{
				if(_number != value)
				{
					_number = value;
					OnPropertyChanged("Number");
				}
			}
		}

		public IRow Parent
		{
			get { return _parent; }
			set
			{
				if(!ReferenceEquals(_parent, value))
				{
					_parent = value;
					OnPropertyChanged("Parent");
				}
			}
		}

		public ObservableCollection<IRow> Rows { get { return _rows; } }

		public IRowSchema RowSchema
		{
			get { return _rowSchema; }
			set
			{
				if(!ReferenceEquals(_rowSchema, value))
				{
					// Only schemas already in RowSchemas are accepted, so null is rejected too
					// unless the collection holds null.
					if(!_rowSchemas.Contains(value)) throw new ArgumentException();

					_rowSchema = value;
					OnPropertyChanged("RowSchema");

					UpdateRows();
				}
			}
		}

		public ObservableCollection<IRowSchema> RowSchemas
		{
			get { return _rowSchemas; }
		}

		public string Status
		{
			get { return _status; }
			set
			{
				if(_status != value)
				{
					_status = value;
					OnPropertyChanged("Status");
				}
			}
		}

		public Switch Switch
		{
			get { return _switch; }
			set
			{
				if(_switch != value)
				{
					_switch = value;
					OnPropertyChanged("Switch");
				}
			}
		}

		/// <summary>
		/// Setters inside these two calls raise this method again. The recursion ends because every
		/// setter raises only when its value actually changes.
		/// </summary>
		protected override void OnPropertyChanged(string propertyName)
		{
			base.OnPropertyChanged(propertyName);

			TryToSuggestNumber();
			UpdateCanAccept();
		}

		void CanNotAccept(string status)
		{
			CanAccept = false;
			Status = status;
		}

		void TryToSuggestNumber()
		{
			// Whitespace-only numbers are replaced as well, and nothing is suggested until a
			// parent is chosen.
			if(String.IsNullOrWhiteSpace(Number) && Parent != null)
			{
				Number = Util.NextNumber(Parent.GetAvailableRows());
			}
		}

		void UpdateCanAccept()
		{
			// Checks run in a fixed order, and only the first failure is reported: number, then
			// name, then parent, then a number already used among the parent's rows. In that last
			// case the row occupying the number is named in the status.
			if(String.IsNullOrEmpty(Number)) CanNotAccept(Properties.Resources.StatusEnterNumber);
			else if(String.IsNullOrWhiteSpace(Name)) CanNotAccept(Properties.Resources.StatusEnterName);
			else if(Parent == null) CanNotAccept(Properties.Resources.StatusSelectParentRow);
			else if(Parent.GetAvailableRows().IsOccupied(Number)) 
			{
				IRow colliding = Parent.GetAvailableRows().ByNumber(Number); 
				CanNotAccept(String.Format(Properties.Resources.StatusNumberCollision, Number, colliding));
			} 
			else
			{ 
				CanAccept = true;
				Status = Properties.Resources.StatusReady;
			}
		}

		void UpdateRows()
		{
			// Parent is cleared first so that a row of the previous schema cannot stay selected
			// while Rows is refilled.
			Parent = null;
			_rows.Clear();

			if(RowSchema != null)
			{
				_rows.AddRange(_rowSchema.GetAvailableRows());
			}
		}
	}
}
