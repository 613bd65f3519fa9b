/*
 * Models an equaliser band whose frequency, gain, Q and S can only take values from fixed tables.
 * Setting a value looks up its table index with lmEQData.CalcIndex. Setting an index clamps it
 * into the table and reads the value back, so after any set the value and index agree. lmPointBase
 * pairs a band with a pass flag and a buffer of curve points, and lmFPoint makes a highpass or
 * lowpass band on the filter frequency table.
 */
namespace lmEQ
{
    public enum lmEQType
    {
        Peaking = 0,
        LowShelf = 1,
        HighShelf = 2,
        Lowpass = 3,
        Highpass = 4,
    }

    public enum lmFPointType
    {
        Highpass,
        Lowpass,
    }

    /// <summary>
    /// 一个参量：每个值和它在取值表中的索引由 setter 同步
    /// </summary>
    public class lmEQ
    {
        public const float DefaultQ = 1.0f;
        public const float DefaultS = 1.0f;

        /// <summary>
        /// The frequency table for this band; gain, Q and S use tables shared by every band.
        /// </summary>
        private readonly float[] _freqs;
        private float _freq;
        private short _freqIndex;
        private float _gain;
        private short _gainIndex;
        private float _QValue;
        private short _QIndex;
        private float _SValue;
        private short _SIndex;

        public int index;
        public lmEQType type;

        public lmEQ()
            : this(lmEQData.eq_frequencies)
        {
        }

        /// <summary>
        /// 滤波器点使用 filter_freqs
        /// </summary>
        internal lmEQ(float[] freqs)
        {
            _freqs = freqs;
            Reset();
        }

        public void Reset()
        {
            // Gain, Q and S go through their value setters, so their indexes are updated along
            // with them.
            type = lmEQType.Peaking;
            gain = 0;
            QValue = DefaultQ;
            SValue = DefaultS;
        }

        public float freq
        {
            get { return _freq; }
            // The value goes through its index, so the stored frequency is the table entry
            // CalcIndex picks, not the number passed in.
            set { freqIndex = (short)lmEQData.CalcIndex(_freqs, value); }
        }
        public short freqIndex
        {
            get { return _freqIndex; }
            set
            {
                // Clamped to the table's bounds: an index of −3 gives entry 0, and one past the
                // end gives the last entry.
                _freqIndex = lmUtility.lmUtility.ConstrainValue(value, 0, (short)(_freqs.Length - 1));
                _freq = _freqs[_freqIndex];
            }
        }
        public float gain
        {
            get { return _gain; }
            set { gainIndex = (short)lmEQData.CalcIndex(lmEQData.eq_gains, value); }
        }
        public short gainIndex
        {
            get { return _gainIndex; }
            set
            {
                _gainIndex = lmUtility.lmUtility.ConstrainValue(value, 0, (short)(lmEQData.eq_gains.Length - 1));
                _gain = lmEQData.eq_gains[_gainIndex];
            }
        }
        public float QValue
        {
            get { return _QValue; }
            set { QIndex = (short)lmEQData.CalcIndex(lmEQData.eq_QValues, value); }
        }
        public short QIndex
        {
            get { return _QIndex; }
            set
            {
                _QIndex = lmUtility.lmUtility.ConstrainValue(value, 0, (short)(lmEQData.eq_QValues.Length - 1));
                _QValue = lmEQData.eq_QValues[_QIndex];
            }
        }
        public float SValue
        {
            get { return _SValue; }
            set { SIndex = (short)lmEQData.CalcIndex(lmEQData.eq_SValues, value); }
        }
        public short SIndex
        {
            get { return _SIndex; }
            set
            {
                _SIndex = lmUtility.lmUtility.ConstrainValue(value, 0, (short)(lmEQData.eq_SValues.Length - 1));
                _SValue = lmEQData.eq_SValues[_SIndex];
            }
        }
    }

    /// <summary>
    /// 曲线上的一个点：参量和它的频响曲线
    /// </summary>
    public class lmPointBase
    {
        public lmEQ EQ;
        public bool isPass;
        public float[] line_points = new float[lmEQData.EQ_LINE_POINT_NUM];

        public void ClearPoints()
        {
            // Zeroes the curve buffer; its length stays EQ_LINE_POINT_NUM.
            System.Array.Clear(line_points, 0, line_points.Length);
        }
    }

    /// <summary>
    /// 滤波器点：频率在 filter_freqs 中，拖动范围 minFreq..maxFreq
    /// </summary>
    public class lmFPoint : lmPointBase
    {
        public lmFPointType fType;
        public lmCore.lmFMode mode;
        public float minFreq;
        public float maxFreq;

        /// <summary>
        /// Without an explicit lower bound the drag range starts at the first filter frequency.
        /// </summary>
        public lmFPoint(lmFPointType type, float maxFreq)
            : this(type, lmEQData.filter_freqs[0], maxFreq)
        {
        }

        public lmFPoint(lmFPointType type, float minFreq, float maxFreq)
        {
            fType = type;
            this.minFreq = minFreq;
            this.maxFreq = maxFreq;
            EQ = new lmEQ(lmEQData.filter_freqs);
            // The band type follows the point type; the band's constructor ran Reset and set
            // Peaking, so this line must come after the band is created.
            EQ.type = (type == lmFPointType.Highpass) ? lmEQType.Highpass : lmEQType.Lowpass;
        }
    }
}
