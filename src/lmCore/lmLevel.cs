/*
 * Holds sing and disco levels with their phase flags. The write-only sing_ and disco_ setters pass
 * the value to lmUtility.ConstrainValue with 0 and MAX_LEVEL (100) before storing it.
 */
namespace lmCore
{
    public class lmLevel
   {
        const short MAX_LEVEL = 100;
        
        public short sing;
        public short disco;
        public bool singPhase;
        public bool discoPhase;
        public short sing_ {
            set {
                value = lmUtility.lmUtility.ConstrainValue(value, 0,
                MAX_LEVEL); 
                sing = value; 
                }
        }
        public short disco_ {
            set { 
                value = lmUtility.lmUtility.ConstrainValue(value, 0, MAX_LEVEL); 
                disco = value; }
        }
    }
}
