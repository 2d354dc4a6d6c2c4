/*
 * Carries one field's value together with its index and name; Value stays writable, while Index
 * and FieldName are fixed by the constructor.
 */
using System.Runtime.InteropServices;

namespace dalraRa.Common
{
    [ComVisible(false)]
    public class FieldValueRef
    {
        public int Index { get; private set; }
        public string FieldName { get; private set; }
        public object Value;

        public FieldValueRef(object fieldValue, int fieldIndex, string fieldName)
        {
            Value = fieldValue;
            Index = fieldIndex;
            FieldName = fieldName;
        }
    }
}
