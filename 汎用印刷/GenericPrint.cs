/*
 * Declares GenericPrint, whose only member is an empty parameterless constructor.
 */
namespace 汎用印刷
{
    class GenericPrint
    {
        public GenericPrint()
        {
        }
    }
}
