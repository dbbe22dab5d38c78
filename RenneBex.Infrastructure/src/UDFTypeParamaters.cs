/*
 * Key string naming the database file collection parameter.
 */
namespace RenneBex.Infrastructure
{
    public class UDFTypeParamaters
    {
        public const string DbFileCollection = "DbFileCollection";
    }
}
