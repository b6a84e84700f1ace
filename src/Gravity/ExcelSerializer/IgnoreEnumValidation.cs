/*
 * Empty marker attribute with no data and no usage limits; it matters only to code that reads it
 * by reflection.
 */
namespace Gravity.ExcelSerializer
{

    public class IgnoreEnumValidation : System.Attribute
    {
        public IgnoreEnumValidation()
        {
           
        }
    }
}
