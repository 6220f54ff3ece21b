namespace SolleVo.Presort.Imb
{
    public enum ImbType
    {
        Undefined = 0,
        Piece = 1,

        /// <summary>
        /// Alias names share values, so ImpbShortSerial and Impb30 are the same member.
        /// </summary>
        Impb30 = 2, ImpbShortSerial = Impb30,
        Impb34 = 3, ImpbLongSerial = Impb34,

        Container = 4,
        Pallet = 5,
        PalletAlphaNum = 6
    }
}
