/*
 * Gathers the logistics picture in one object: sanitary and security counts, booked services as
 * flags, merch stock, visitor, litter and reputation levels, and one info string per area such as
 * hall, campsite, parking or toilets.
 */
namespace ZalveTix
{
    public class LogisticsExtras {
        public int Dixis, ToiletTrailers, ShowerTents, ShowerTrailers;
        public int Security;
        public bool FireBrigade, GreenPower, TravelSupport, Marshals, VipArea, HasMerch;
        public int MerchStock;
        public float VisitorLevel;
        public int Reputation;
        public float LitterLevel;
        public string HallInfo, CampInfo, ParkingInfo, ToiletInfo, SecurityInfo,
            FireInfo, PowerInfo, MerchInfo, VipInfo, ShuttleInfo;
    }
}
