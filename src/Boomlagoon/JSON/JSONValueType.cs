/*
 * Enumerates the six kinds of value a JSON value can hold.
 */
namespace Boomlagoon.JSON
{
    public enum JSONValueType
    {
        String,
        Number,
        Object,
        Array,
        Boolean,
        Null
    }
}
