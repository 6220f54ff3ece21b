/*
 * Numeric channel codes; PCPostage and Online share 94, so they compare equal.
 */
namespace SolleVo.Presort.Imb
{
    internal enum ChannelApplicationIdentifier
    {
        Legacy = 91,
        Commercial9Digit = 92,
        Commercial6Digit = 93,
        PCPostage = 94,
        Online=94,
        Retail = 95,
    }
}
