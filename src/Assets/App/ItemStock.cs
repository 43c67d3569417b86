/*
 * Holds a read-only quantity set at construction; the parameterless constructor leaves it at 0.
 */
using UnityEngine;

namespace App
{
    internal class ItemStock
    {
        private int Counter;
        internal ItemStock()
        {
        }
        internal ItemStock(int counter)
        {
            Counter = counter;
        }

        internal int Quantity
        {
            get { return Counter; }
        }
    }
}
