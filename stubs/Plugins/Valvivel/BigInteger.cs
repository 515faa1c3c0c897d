// Stand-in for Valvivel.BigInteger (an arbitrary-size integer with a radix constructor and IntValue()), handing the
// arithmetic on to System.Numerics.BigInteger.
using System;
using System.Globalization;
using Num = System.Numerics.BigInteger;

namespace Valvivel
{
	public struct BigInteger
	{
		private readonly Num mValue;

		private BigInteger(Num v) { mValue = v; }

		public BigInteger(long value) { mValue = value; }

		public BigInteger(BigInteger other) { mValue = other.mValue; }

		public BigInteger(string value, int radix)
		{
			if (radix < 2 || radix > 36) throw new ArgumentException("Radix must be between 2 and 36");
			string s = (value ?? "").Trim();
			bool negative = s.StartsWith("-");
			if (negative || s.StartsWith("+")) s = s.Substring(1);
			if (s.Length == 0) throw new FormatException("Invalid string in constructor: \"" + value + "\"");
			Num result = Num.Zero;
			foreach (char c in s)
			{
				int d = c >= '0' && c <= '9' ? c - '0' : c >= 'a' && c <= 'z' ? c - 'a' + 10 : c >= 'A' && c <= 'Z' ? c - 'A' + 10 : 99;
				if (d >= radix) throw new FormatException("Invalid string in constructor: \"" + value + "\"");
				result = result * radix + d;
			}
			mValue = negative ? -result : result;
		}

		public int IntValue() { return (int)(uint)(mValue & uint.MaxValue); }

		public override string ToString() { return mValue.ToString(CultureInfo.InvariantCulture); }

		public override bool Equals(object o) { return o is BigInteger && ((BigInteger)o).mValue == mValue; }
		public override int GetHashCode() { return mValue.GetHashCode(); }

		public static implicit operator BigInteger(int v) { return new BigInteger(v); }
		public static implicit operator BigInteger(long v) { return new BigInteger(v); }

		public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.mValue + b.mValue); }
		public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a.mValue - b.mValue); }
		public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a.mValue * b.mValue); }
		public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a.mValue / b.mValue); }
		public static BigInteger operator %(BigInteger a, BigInteger b) { return new BigInteger(a.mValue % b.mValue); }
		public static BigInteger operator -(BigInteger a) { return new BigInteger(-a.mValue); }
		public static bool operator ==(BigInteger a, BigInteger b) { return a.mValue == b.mValue; }
		public static bool operator !=(BigInteger a, BigInteger b) { return a.mValue != b.mValue; }
		public static bool operator <(BigInteger a, BigInteger b) { return a.mValue < b.mValue; }
		public static bool operator >(BigInteger a, BigInteger b) { return a.mValue > b.mValue; }
		public static bool operator <=(BigInteger a, BigInteger b) { return a.mValue <= b.mValue; }
		public static bool operator >=(BigInteger a, BigInteger b) { return a.mValue >= b.mValue; }
	}
}
