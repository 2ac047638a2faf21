using UnityEngine;

// Shows an inspector field without letting it be edited.
public class ReadOnlyAttribute : PropertyAttribute
{
}
