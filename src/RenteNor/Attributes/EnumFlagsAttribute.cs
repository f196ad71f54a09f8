/*
 * A marker property attribute with no members of its own.
 */
using UnityEngine;

namespace RenteNor.Attributes {
    public class EnumFlagsAttribute : PropertyAttribute {

    }
}
