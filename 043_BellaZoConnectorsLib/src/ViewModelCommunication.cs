/*
 * Edits one Communication as a type and a value, validating the value against its type through
 * Validator. Fill loads both fields from Original, and Clear resets them to type Other with an
 * empty value. Create builds a new Communication from the current fields, and StartCommunication
 * hands a valid entry to the starter chosen for its type.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Connectors.Lib.Properties;
using BellaZo.MelnoFen.Lib;

#endregion

namespace BellaZo.Connectors.Lib
	{
	public sealed class ViewModelCommunication : ViewModelBase<Communication>
		{
		#region private fields
		private CommunicationType _type = CommunicationType.Other;
		private string _value = string.Empty;
		#endregion

		public ViewModelCommunication(int position, Communication communication) : base(position, communication)
			{ /* base does all */ }

		public ViewModelCommunication()
			{
			}

		#region indexer
		public override string this[string propertyName]
			{
			// Only Value reports an error, and that error is computed against the current Type, so
			// changing the type can change whether the same value is valid.
			get { return propertyName == "Value" ? Validator.GetError(Type, Value) : null; }
			}
		#endregion

		#region public properties
		public CommunicationType Type
			{
			get { return _type; }
			set
				{
				if (_type != value)
					{
					_type = value;
					OnPropertyChanged("Type");
					}
				}
			}


		public List<Tuple<CommunicationType, string>> Types
			{
			get
				{
				// The list is rebuilt on each get. It starts from every enum value with its name,
				// then six values get localized captions, and the result is sorted by caption
				// text.
				var items = Enum.GetValues(typeof(CommunicationType)).Cast<CommunicationType>().ToDictionary(t => t, t => t.ToString());

				items[CommunicationType.GooglePlus] = Resources.CaptionGooglePlus;
				items[CommunicationType.Mobile] = Resources.CaptionMobile;
				items[CommunicationType.Mail] = Resources.CaptionMail;
				items[CommunicationType.Other] = Resources.CaptionOther;
				items[CommunicationType.Phone] = Resources.CaptionPhone;
				items[CommunicationType.Web] = Resources.CaptionWeb;

				return items.Select(p => new Tuple<CommunicationType, string>(p.Key, p.Value)).OrderBy(t => t.Item2).ToList();
				}
			}

		public string Value
			{
			get { return _value; }
			set
				{
				if (_value != value)
					{
					_value = value;
					OnPropertyChanged("Value");
					}
				}
			}
		#endregion

		#region public methods
		protected override void Clear()
			{
			Type = CommunicationType.Other;
			Value = string.Empty;
			}


		public override Communication Create()
			{
			// The value is trimmed only in the created Communication; the edited value keeps its
			// whitespace.
			return new Communication { Type = Type, Data = Value.Trim() };
			}

		protected override void Fill()
			{
			Type = Original.Type;
			Value = Original.Data;
			}

		protected override bool GetIsValid()
			{
			return Validator.IsValid(Type, Value);
			}

		public override bool IsMatch(string filter)
			{
			return HaveMatchIn(filter, Value);
			}

		public void InitializeIfEmpty()
			{
			// An empty Web entry is prefilled with a scheme prefix. Other types and non-empty
			// values are left untouched.
			if (Type == CommunicationType.Web && string.IsNullOrEmpty(Value))
				{
				Value = "http://";
				}
			}

		public override void Reset()
			{
			base.Reset();

			Init();
			}

		public void StartCommunication()
			{
			// Invalid entries do nothing; for valid ones, Starter picks the handler by Type.
			if (IsValid)
				{
				Starter.GetCommunicationStarter(Type).Start(this);
				}
			}
		#endregion
		}
	}
