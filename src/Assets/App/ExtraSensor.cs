/*
 * Empty ExtraBase subclass with only a parameterless constructor.
 */
using UnityEngine;

namespace App
{
    internal class ExtraSensor : ExtraBase
    {
        public ExtraSensor()
        {
        }
    }
}
