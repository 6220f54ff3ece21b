namespace SolleVo.AQua.Remote
{
   /// <summary>
   /// Identifies one mailfacility available in a Mailfacility search.
   /// </summary>
   /// <remarks>
   /// Used in search data entities as part of searching for mailfacilities.
   /// Abstract interface.
   /// 
   /// Note that there are no set-ting methods in this interface.
   /// The variable IDs must be accessible via Web Service and the classes that inherit
   /// this this interface must be making the calls.
   /// </remarks>
   public interface IFindMailfacilityItem
   {
      /// <summary>
      /// Returns a facility ID, as an integer. 
      /// </summary>
      /// <remarks>ZIPFacilityId</remarks>
      int MailfacilityId
      {
         // A facility ID together with a discount ID identifies one row, since one facility may
         // appear once for each discount type.
         get;
      }

      /// <summary>
      /// Returns a discount ID, as an integer. 
      /// </summary>
      /// <remarks>ZIPFacilityDiscountId</remarks>
      int MailfacilitydiscountId
      {
         get;
      }

      /// <summary>
      /// Returns the display name of the discount type.
      /// </summary>
      /// <remarks>zipfacilitydiscount_ak.Description, varchar 24 </remarks>
      string Discount
      {
         // Display text for MailfacilitydiscountId; match on the ID, not on this text.
         get;
      }

      /// <summary>
      /// Returns a name to identify the facility.
      /// </summary>
      /// <remarks>zipfacility_ak.Name, varchar 40</remarks>
      string EntryName
      {
         get;
      }

      /// <summary>
      /// Returns a first address line (typically street) to identify the facility.
      /// </summary>
      /// <remarks>zipfacility_ak.Street, varchar 40</remarks>
      string EntryAddress
      {
         get;
      }

      /// <summary>
      /// Returns a city name to identify the facility. 
      /// </summary>
      /// <remarks>zipfacility_ak.City, varchar 20</remarks>
      string EntryCity
      {
         get;
      }

      /// <summary>
      /// Returns the two-letter state code to identify the facility.
      /// </summary>
      /// <remarks>zipfacility_ak.State, varchar 2</remarks>
      string EntryState
      {
         // Two-letter code, at most 2 characters.
         get;
      }

      /// <summary>
      /// Five-digit ZIP for this facility.
      /// </summary>
      /// <remarks>zipfacility_ak.ZIP5, varchar 5</remarks>
      string EntryZIP
      {
         // Kept as a string so leading zeros survive, for example "01234"; with EntryZIP4 it forms
         // the full ZIP+4 code.
         get;
      }

      /// <summary>
      /// Four-digit plus4 to complete the ZIP code given earlier.
      /// </summary>
      /// <remarks>zipfacility_ak.ZIP4, varchar 4</remarks>
      string EntryZIP4
      {
         // The four digits that follow EntryZIP; also a string so a value like "0012" keeps its
         // zeros.
         get;
      }
   }
}
