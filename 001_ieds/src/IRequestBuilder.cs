/*
 * Contract for any type that renders a request as a raw byte array.
 */
namespace IED.Protocols
{
    public interface IRequestBuilder
    {
        byte[] GetBytes();
    }
}
