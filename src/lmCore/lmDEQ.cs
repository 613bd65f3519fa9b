/*
 * Holds the settings of one dynamic EQ: the lmEQ.lmEQ band it wraps, a pass flag, four dynamics
 * indices and the control and dynamic modes. The indices are plain public fields. Their write-only
 * twins, whose names end in an underscore, pass the value to lmUtility.ConstrainValue with 0 and
 * the matching MAX constant before storing it.
 */
using lmEQ;

namespace lmCore
{
    public class lmDEQ
    {
        public const short MAX_AT = 15;
        public const short MAX_RT = 7;
        public const short MAX_AL = 50;
        public const short MAX_RATIO = 40;


        public bool isPass;
        public lmEQ.lmEQ EQ;
        /// <summary>
        /// Reads through to EQ, so EQ must be assigned first; otherwise reading index throws
        /// NullReferenceException.
        /// </summary>
        public int index
        {
            get { return EQ.index; }
        }
        /// <summary>
        /// Each default lies inside its 0..MAX range: 13 ≤ 15, 3 ≤ 7, 6 ≤ 50 and 10 ≤ 40.
        /// </summary>
        public short attackTimeIndex = 13;
        public short releaseTimeIndex = 3;
        public short attackLevelIndex = 6;
        public short dynamicScaleIndex = 10;
        public short attackTimeIndex_
        {
            set
            {
                value = lmUtility.lmUtility.ConstrainValue(value, 0, MAX_AT);
                attackTimeIndex = value;
            }
        }
        public short releaseTimeIndex_
        {
            set
            {
                value = lmUtility.lmUtility.ConstrainValue(value, 0, MAX_RT);
                releaseTimeIndex = value;
            }
        }
        public short attackLevelIndex_
        {
            set
            {
                value = lmUtility.lmUtility.ConstrainValue(value, 0, MAX_AL);
                attackLevelIndex = value;
            }
        }
        public short dynamicScaleIndex_
        {
            set
            {
                value = lmUtility.lmUtility.ConstrainValue(value, 0, MAX_RATIO);
                dynamicScaleIndex = value;
            }
        }
        public lmDEQControlMode controlMode;
        public lmDynamicMode dynamicMode;
    }
}
