// Stand-in for CodeStage Anti-Cheat's obscured types: values that convert to and from their plain type.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        /// <summary>
        /// In this stub the value is kept in plain form, unlike the library's obscured types, which
        /// keep it encrypted and can alert the cheating detector when memory is edited.
        /// </summary>
        readonly int m_Value;

        ObscuredInt(int value)
        {
            m_Value = value;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.m_Value;
        }

        public override string ToString()
        {
            return m_Value.ToString();
        }
    }

    public struct ObscuredLong
    {
        readonly long m_Value;

        ObscuredLong(long value)
        {
            m_Value = value;
        }

        public static implicit operator ObscuredLong(long value)
        {
            return new ObscuredLong(value);
        }

        public static implicit operator long(ObscuredLong value)
        {
            return value.m_Value;
        }

        public override string ToString()
        {
            return m_Value.ToString();
        }
    }

    public struct ObscuredFloat
    {
        readonly float m_Value;

        ObscuredFloat(float value)
        {
            m_Value = value;
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return value.m_Value;
        }

        public override string ToString()
        {
            return m_Value.ToString();
        }
    }

    public struct ObscuredDouble
    {
        readonly double m_Value;

        ObscuredDouble(double value)
        {
            m_Value = value;
        }

        public static implicit operator ObscuredDouble(double value)
        {
            return new ObscuredDouble(value);
        }

        public static implicit operator double(ObscuredDouble value)
        {
            return value.m_Value;
        }

        public override string ToString()
        {
            return m_Value.ToString();
        }
    }
}
