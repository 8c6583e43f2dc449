// Stands in for the anti-cheat plug-in's obscured types (CodeStage.AntiCheat.ObscuredTypes): each
// holds its plain value and converts to and from it.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt : IEquatable<ObscuredInt>
	{
		readonly int value;
		ObscuredInt(int value) { this.value = value; }
		public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
		public static implicit operator int(ObscuredInt o) => o.value;
		public static ObscuredInt operator ++(ObscuredInt o) => o.value + 1;
		public bool Equals(ObscuredInt o) => value == o.value;
		public override bool Equals(object o) => o is ObscuredInt x && Equals(x);
		public override int GetHashCode() => value.GetHashCode();
		public override string ToString() => value.ToString();
	}

	public struct ObscuredLong : IEquatable<ObscuredLong>
	{
		readonly long value;
		ObscuredLong(long value) { this.value = value; }
		public static implicit operator ObscuredLong(long value) => new ObscuredLong(value);
		public static implicit operator long(ObscuredLong o) => o.value;
		public bool Equals(ObscuredLong o) => value == o.value;
		public override bool Equals(object o) => o is ObscuredLong x && Equals(x);
		public override int GetHashCode() => value.GetHashCode();
		public override string ToString() => value.ToString();
	}

	public struct ObscuredDouble : IEquatable<ObscuredDouble>
	{
		readonly double value;
		ObscuredDouble(double value) { this.value = value; }
		public static implicit operator ObscuredDouble(double value) => new ObscuredDouble(value);
		public static implicit operator double(ObscuredDouble o) => o.value;
		public bool Equals(ObscuredDouble o) => value.Equals(o.value);
		public override bool Equals(object o) => o is ObscuredDouble x && Equals(x);
		public override int GetHashCode() => value.GetHashCode();
		public override string ToString() => value.ToString();
	}

	public struct ObscuredBool : IEquatable<ObscuredBool>
	{
		readonly bool value;
		ObscuredBool(bool value) { this.value = value; }
		public static implicit operator ObscuredBool(bool value) => new ObscuredBool(value);
		public static implicit operator bool(ObscuredBool o) => o.value;
		public bool Equals(ObscuredBool o) => value == o.value;
		public override bool Equals(object o) => o is ObscuredBool x && Equals(x);
		public override int GetHashCode() => value.GetHashCode();
		public override string ToString() => value.ToString();
	}

	public struct ObscuredString : IEquatable<ObscuredString>
	{
		readonly string value;
		ObscuredString(string value) { this.value = value; }
		public static implicit operator ObscuredString(string value) => new ObscuredString(value);
		public static implicit operator string(ObscuredString o) => o.value;
		public bool Equals(ObscuredString o) => value == o.value;
		public override bool Equals(object o) => o is ObscuredString x && Equals(x);
		public override int GetHashCode() => value == null ? 0 : value.GetHashCode();
		public override string ToString() => value;
	}
}
