/*
 * Static helpers that clamp shorts and convert between shorts and the enums and flags used for
 * device values. Conversions from short never fail, because unknown values fall back to a fixed
 * default member. The EventArgs classes each carry one value for a UI event.
 */
using System;
using lmCore;
using lmEQ;

namespace lmUtility
{
    /// <summary>
    /// 类型转换和取值范围的公共方法
    /// </summary>
    public class lmUtility
    {
        public static short ConstrainValue(short value, short min, short max)
        {
            // Raises to min, then lowers to max: (150, 0, 100) gives 100 and (−3, 0, 100) gives 0;
            // if min exceeds max, the result is max.
            return Math.Min(Math.Max(value, min), max);
        }

        public static short Bool2Short(bool value)
        {
            return (short)(value ? 1 : 0);
        }

        public static bool Short2Bool(short value)
        {
            // Any nonzero value is true, not only 1.
            return value != 0;
        }

        public static short WorkMode2Short(lmWorkMode mode)
        {
            return (short)mode;
        }

        public static short WorkSelect2Short(lmWorkSelect select)
        {
            return (short)select;
        }

        public static lmWorkMode Short2WorkMode(short value)
        {
            // Only 1 means Auto; every other value falls back to Manual.
            return value == (short)lmWorkMode.Auto ? lmWorkMode.Auto : lmWorkMode.Manual;
        }

        public static lmWorkSelect Short2WorkSelect(short value)
        {
            return value == (short)lmWorkSelect.Disco ? lmWorkSelect.Disco : lmWorkSelect.Sing;
        }

        public static lmEQType Short2EQType(short value)
        {
            // Checks the value against the declared members, so 7 gives Peaking instead of an
            // undefined enum value.
            return Enum.IsDefined(typeof(lmEQType), (int)value) ? (lmEQType)value : lmEQType.Peaking;
        }

        public static lmDEQControlMode Short2ControlMode(short value)
        {
            return Enum.IsDefined(typeof(lmDEQControlMode), (int)value) ? (lmDEQControlMode)value : lmDEQControlMode.Manual;
        }

        public static lmFMode Short2FilterMode(short value)
        {
            // Same pattern: undefined values give USER12dB.
            return Enum.IsDefined(typeof(lmFMode), (int)value) ? (lmFMode)value : lmFMode.USER12dB;
        }
    }

    public enum lmEQOptions
    {
        EQReset,
        EQPass,
        Manual,
        Auto,
        Sing,
        Disco
    }

    public class EQOptionEventArgs : EventArgs
    {
        public lmEQOptions option;
        public EQOptionEventArgs(lmEQOptions option)
        {
            this.option = option;
        }
    }

    public class lmSliderValueEventArgs : EventArgs
    {
        public short _value;
        public lmSliderValueEventArgs(short value)
        {
            _value = value;
        }
    }

    public class lmPhaseValueEventArgs : EventArgs
    {
        public bool _phase;
        public lmPhaseValueEventArgs(bool phase)
        {
            _phase = phase;
        }
    }

    public class FilterChangedEventArgs : EventArgs
    {
        public lmFPoint _fPoint;
        public FilterChangedEventArgs(lmFPoint fPoint)
        {
            _fPoint = fPoint;
        }
    }

    public class ModeSelectEventArgs : EventArgs
    {
        public lmMode mode;
        public ModeSelectEventArgs(lmMode mode)
        {
            this.mode = mode;
        }
    }
}
