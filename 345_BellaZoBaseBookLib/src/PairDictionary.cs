using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Base.BookLib
{
    /// <summary>
    /// Sammlung, die Paare von Schlüssel- und Wert-Elementen organisiert, sodass der Zugriff auf alle Elemente über jeden der Schlüssel möglich ist.<br/>
    /// Es gibt zwei Typ-Parameter, die somit auch Schlüsselklassen darstellen.
    /// </summary>
    /// <typeparam name="T1">Primärer Schlüsseltyp und Wert des zweiten Schlüssels</typeparam>
    /// <typeparam name="T2">Zweiter Schlüsseltyp und Wert des primären Schlüssels</typeparam>
    public sealed class PairDictionary<T1, T2>
    {
        /// <summary>
        /// Both dictionaries must always hold mirrored pairs; Count reads only the first one and
        /// relies on that.
        /// </summary>
        private readonly Dictionary<T1, T2> _t1 = new Dictionary<T1, T2>();
        private readonly Dictionary<T2, T1> _t2 = new Dictionary<T2, T1>();

        /// <summary>
        /// Ruft die Anzahl der Elemente in einer Sammlung ab.
        /// </summary>
        public int Count => this._t1.Count;

        /// <summary>
        /// Ruft das Element, das dem Schlüssel der spezifizierten Klasse zugeordnet ist, ab oder legt dieses fest.
        /// </summary>
        /// <param name="t2">Schlüssel der Klasse <typeparamref name="T2"/> als Wert von <typeparamref name="T1"/> (primärer Schlüssel)</param>
        public T1 this[T2 t2]
        {
            get => this._t2[t2];
            set
            {
                // Remove is picked by the static type of value, here T1, so an existing pair of
                // the same T1 is dropped first and no stale reverse entry remains; an existing
                // pair for t2 is removed as well.
                if (this.Contains(value))
                {
                    this.Remove(value);
                }
                if (this.Contains(t2))
                {
                    this.Remove(t2);
                }
                this._t1[value] = t2;
                this._t2[t2] = value;
            }
        }

        /// <summary>
        /// Ruft das Element, das dem Schlüssel der spezifizierten Klasse zugeordnet ist, ab oder legt dieses fest.
        /// </summary>
        /// <param name="t1">Primärer Schlüssel, entspricht Schlüssel vom Typ <typeparamref name="T1"/>, Wert entspricht Schlüssel vom Typ <typeparamref name="T2"/></param>
        public T2 this[T1 t1]
        {
            get => this._t1[t1];
            set
            {
                // Same rule as the other indexer with the types swapped: the old pairs of value and
                // t1 are removed before the new link is written.
                if (this.Contains(value))
                {
                    this.Remove(value);
                }
                if (this.Contains(t1))
                {
                    this.Remove(t1);
                }
                this._t1[t1] = value;
                this._t2[value] = t1;
            }
        }

        /// <summary>
        /// Ruft alle Werte der zum Typ gehörenden Schlüsselauflistung ab.<br/>
        /// Die Werte der Schlüsselklasse entsprechen dann dem Typ des anderen Sammlungstyps.
        /// </summary>
        public IEnumerable<T1> Values1 => this._t1.Keys;
        /// <summary>
        /// Ruft alle Werte der zum Typ gehörenden Schlüsselauflistung ab.<br/>
        /// Die Werte der Schlüsselklasse entsprechen dann dem Typ des anderen Sammlungstyps.
        /// </summary>
        public IEnumerable<T2> Values2 => this._t2.Keys;

        /// <summary>
        /// Fügt das angegebene Schlüssel-Wert-Paar der Sammlung hinzu.
        /// </summary>
        /// <param name="t1">Schlüssel, der vom spezifischen Typ der Paar-Sammlung hinzugefügt wird, Wert entspricht einem Schlüssel des zweiten Typs</param>
        /// <param name="t2">Schlüssel, der vom spezifischen Typ der Paar-Sammlung hinzugefügt wird, Wert entspricht einem Schlüssel des ersten Typs</param>
        public void Add(T1 t1, T2 t2)
        {
            // Like the indexers, Add removes any old pair of either key before the new link is
            // written.
            if (this.Contains(t1))
            {
                this.Remove(t1);
            }
            if (this.Contains(t2))
            {
                this.Remove(t2);
            }
            this._t1[t1] = t2;
            this._t2[t2] = t1;
        }

        /// <summary>
        /// Entfernt alle Elemente aus einer Sammlung.
        /// </summary>
        public void Clear()
        {
            this._t1.Clear();
            this._t2.Clear();
        }

        /// <summary>
        /// Bestimmt, ob die Paar-Auflistung einen spezifischen Schlüssel des spezifischen Typs enthält.
        /// </summary>
        /// <param name="t1">Zu überprüfender Schlüsselwert vom Typ <typeparamref name="T1"/></param>
        public bool Contains(T1 t1) => this._t1.ContainsKey(t1);

        /// <summary>
        /// Bestimmt, ob die Paar-Auflistung einen spezifischen Schlüssel des spezifischen Typs enthält.
        /// </summary>
        /// <param name="t2">Zu überprüfender Schlüsselwert vom Typ <typeparamref name="T2"/></param>
        public bool Contains(T2 t2) => this._t2.ContainsKey(t2);

        /// <summary>
        /// Entfernt das Wertepaar mit dem Schlüssel der spezifischen Klasse aus der Sammlung.
        /// </summary>
        /// <param name="t1">Schlüsselwert der spezifischen Klasse <typeparamref name="T1"/>, dessen Wertepaar entfernt wird</param>
        public void Remove(T1 t1)
        {
            // The partner is looked up before removal; a missing key throws KeyNotFoundException
            // and nothing is changed.
            this._t2.Remove(this._t1[t1]);
            this._t1.Remove(t1);
        }

        /// <summary>
        /// Entfernt das Wertepaar mit dem Schlüssel der spezifischen Klasse aus der Sammlung.
        /// </summary>
        /// <param name="t2">Schlüsselwert der spezifischen Klasse <typeparamref name="T2"/>, dessen Wertepaar entfernt wird</param>
        public void Remove(T2 t2)
        {
            this._t1.Remove(this._t2[t2]);
            this._t2.Remove(t2);
        }
    }
}
