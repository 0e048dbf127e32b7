/*
 * Holds one version of a position's values, fixed at construction. Position reads its current
 * quantity, amount, amount type and text from the latest of these versions.
 */
using System;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.Lib
{
    public partial class PositionData : UserCreatedObject, IPositionData
    {
        /// <summary>
        /// Only the position is checked. Quantities, amount and text are stored as given, so a null
        /// text or negative quantities pass through unchanged.
        /// </summary>
        public PositionData(IPosition position, int quantity, int resolvedQuantity, decimal amount, AmountType amountType, string text)
        {
            if (position == null)
            {
                throw new ArgumentNullException("position");
            }

            _position = position;

            _quantity = quantity;
            _resolvedQuantity = resolvedQuantity;

            _amount = amount;
            _amountType = amountType;

            _text = text;
        }

        public decimal Amount
        {
            get { return _amount; }
        }

        public AmountType AmountType
        {
            get { return _amountType; }
        }

        public IPosition Position
        {
            get { return _position; }
        }

        public int Quantity
        {
            get { return _quantity; }
        }

        public int ResolvedQuantity
        {
            get { return _resolvedQuantity; }
        }

        public string Text
        {
            get
            {
                return _text;
            }
        }

        private readonly decimal _amount;
        private readonly AmountType _amountType;
        private readonly IPosition _position;
        private readonly int _quantity;
        private readonly int _resolvedQuantity;
        private readonly string _text;
    }
}
