using System;

namespace SolleVo.Data.Expressions
{
  /// <summary>
  /// Value that allows comparisons using IComparable generic interface.
  /// the custom comparisons of Any <-> Any type allow encapsulation
  /// of all data expression logic in this one place.
  /// </summary>
  public class DEValue : IComparable<DEValue>, IEquatable<DEValue>, IComparable
  {
    /// <summary>
    /// May hold null. Every Is and To helper below tests the runtime type of this boxed value.
    /// </summary>
    private object mValue;
    /// <summary>
    /// Initializes a new instance of the <see cref="DEValue"/> class.
    /// </summary>
    /// <param name="value">The value.</param>
    public DEValue(object value)
    {
      mValue = value;
    }
    /// <summary>
    /// Gets the type string.
    /// </summary>
    /// <returns></returns>
    public string GetTypeString()
    {
      // Null reports as "Object"; otherwise the namespace prefix is dropped, so an int gives
      // "Int32".
      if (mValue == null)
      {
        return "Object";
      }
      return mValue.GetType().ToString().Replace("System.", "");
    }
    /// <summary>
    /// Compares to.
    /// This function is the core of the the Data Expression logic.
    /// </summary>
    /// <param name="other">The other.</param>
    /// <returns></returns>
    public int CompareTo(DEValue other)
    {
      // Equals matches only same-type values, so mixed numeric pairs fall through to the widening
      // branches below. For example, 5 (int) against 5.0 (double) is not ==, yet compares as 0.
      // Other must be non-null once a branch reads its type.
      if(Equals(other)) return 0;

      if(this.IsBoolean() && other.IsBoolean())
      {
        return (this.ToBoolean()).CompareTo(other.ToBoolean());
      }
      if(this.IsDouble() && other.IsNumeric())
      {
        return (this.ToDouble()).CompareTo(other.ToDouble());
      }
      if(this.IsInt32() && other.IsNumeric())
      {
        // Int32 against Int64 widens both to Int64, so 5 against 5000000000L compares without
        // truncation. Decimal and floating-point operands go through double.
        if(other.IsInt32())
          return (this.ToInt32()).CompareTo(other.ToInt32());
        else if (other.IsInt64())
          return (this.ToInt64()).CompareTo(other.ToInt64());
        else
          return (this.ToDouble()).CompareTo(other.ToDouble());
      }
      if(this.IsInt64() && other.IsNumeric())
      {
        if(other.IsInt32() || other.IsInt64())
          return (this.ToInt64()).CompareTo(other.ToInt64());
        else
          return (this.ToDouble()).CompareTo(other.ToDouble());
      }
      if(this.IsDecimal() && other.IsNumeric())
      {
        if(other.IsDecimal())
          return (this.ToDecimal()).CompareTo(other.ToDecimal());
        else
          return (this.ToDouble()).CompareTo(other.ToDouble());
      }
      if(this.IsString() && other.IsString())
      {
        return (this.ToString()).CompareTo(other.ToString());
      }
      // Remaining pairs, such as text against a number or a null, return
      // -1 whichever side comes first.
      return -1;
    }

    int System.IComparable.CompareTo(object other)
    {
      // Null and non-DEValue arguments throw rather than return an order.
      if(!(other is DEValue))
        throw new InvalidOperationException("CompareTo: Not a DEValue");
      return this.CompareTo((DEValue)other);
    }

    public bool Equals(DEValue other)
    {
      if(ReferenceEquals(other, null))
        return false;
      if(this.IsBoolean() && other.IsBoolean())
      {
        return (this.ToBoolean()).Equals(other.ToBoolean());
      }
      if(this.IsDouble() && other.IsDouble())
      {
        return (this.ToDouble()).Equals(other.ToDouble());
      }
      if(this.IsInt32() && other.IsInt32())
      {
        return (this.ToInt32()).Equals(other.ToInt32());
      }
      if(this.IsInt64() && other.IsInt64())
      {
        return (this.ToInt64()).Equals(other.ToInt64());
      }
      if(this.IsString() && other.IsString())
      {
        return (this.ToString()).Equals(other.ToString());
      }
      // Two null values compare equal here, matching the hash of 0.
      return object.Equals(this.mValue, other.mValue);
    }

    public override bool Equals(object other)
    {
      if(!(other is DEValue))
        return false;
      else
        return this.Equals((DEValue)other);
    }
    public override int GetHashCode()
    {
      return mValue == null ? 0 : mValue.GetHashCode();
    }
    #region Overloaded Operators
    /// <summary>
    /// Override equals
    /// </summary>
    /// <param name="v1"></param>
    /// <param name="v2"></param>
    /// <returns></returns>
    public static bool operator ==(DEValue v1, DEValue v2)
    {
      // The null check comes first so a null left side never calls Equals.
      if(ReferenceEquals(v1, null))
        return ReferenceEquals(v2, null);
      return v1.Equals(v2);
    }
    /// <summary>
    /// Override not equals
    /// </summary>
    /// <param name="v1"></param>
    /// <param name="v2"></param>
    /// <returns></returns>
    public static bool operator !=(DEValue v1, DEValue v2)
    {
      return !(v1 == v2);
    }
    #endregion
    #region IsType
    /// <summary>
    /// Determines whether this instance is type.
    /// </summary>
    /// <returns>
    /// 	<c>true</c> if this instance is type; otherwise, <c>false</c>.
    /// </returns>
    public bool IsBoolean()
    {
      return mValue is Boolean;
    }
    public bool IsDecimal()
    {
      return mValue is decimal;
    }
    public bool IsDouble()
    {
      // Single counts as double, so float values compare through the double branches.
      return mValue is double || mValue is Single;
    }
    public bool IsInt32()
    {
      return mValue is Int32;
    }
    public bool IsInt64()
    {
      return mValue is Int64;
    }
    public bool IsInteger()
    {
      return IsInt32() || IsInt64();
    }
    public bool IsNull()
    {
      return mValue == null;
    }
    public bool IsNumeric()
    {
      return IsInt32() || IsInt64() || IsDouble() || IsDecimal();
    }
    public bool IsString()
    {
      return mValue is string;
    }
    #endregion
    #region To<type>
    /// <summary>
    /// To <type>
    /// </summary>
    /// <returns></returns>
    public Boolean ToBoolean()
    {
      return Convert.ToBoolean(mValue);
    }
    public Decimal ToDecimal()
    {
      return Convert.ToDecimal(mValue);
    }
    public Double ToDouble()
    {
      return Convert.ToDouble(mValue);
    }
    public Int32 ToInt32()
    {
      return Convert.ToInt32(mValue);
    }
    public Int64 ToInt64()
    {
      return Convert.ToInt64(mValue);
    }
    public override string ToString()
    {
      return Convert.ToString(mValue);
    }
    #endregion
  }
}
