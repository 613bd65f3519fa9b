/*
 * Holds four compressor settings as shorts. Each property setter passes the new value, a lower
 * bound of 0 and the matching Max constant to lmUtility.ConstrainValue, then stores the result in
 * its public backing field.
 */
namespace lmCore
{
    public class Compressor
    {
        public const short MaxAT = 15;
        public const short MaxRT = 7;
        public const short MaxAL = 34;
        public const short MaxRATIO = 40;

        /// <summary>
        /// Writing these fields directly skips the ConstrainValue call that the property setters
        /// make.
        /// </summary>
        public short _at;
        public short _rt;
        public short _al;
        public short _ratio;
        public short at
        {
            get { return _at; }
            set { _at = lmUtility.lmUtility.ConstrainValue(value, 0, MaxAT); }
        }
        public short rt
        {
            get { return _rt; }
            set { _rt = lmUtility.lmUtility.ConstrainValue(value, 0, MaxRT); }
        }
        public short al
        {
            get { return _al; }
            set { _al = lmUtility.lmUtility.ConstrainValue(value, 0, MaxAL); }
        }
        public short ratio
        {
            get { return _ratio; }
            set { _ratio = lmUtility.lmUtility.ConstrainValue(value, 0, MaxRATIO); }
        }
    }
}
