/*
 * Turns message objects into flat byte arrays and back by reflection. GetFields builds each type's
 * field list once, in declaration order, with compiled getters and setters. GetSize sums the field
 * sizes recursively. Read walks the fields in that order to fill a new object, and Write walks
 * them in the same order to emit bytes, so one layout serves both directions. The field and size
 * caches are static dictionaries shared across threads under locks. ToObject checks the full size
 * once before reading, and ToByte emits whatever length the fields produce.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

namespace PokerUtil
{
	/// <summary>
	/// Binary codec of the network messages. A message is packed field by field in declaration
	/// order with no padding, each field in the size of its type and in host byte order (callers
	/// convert with IPAddress.HostToNetworkOrder themselves). Strings (UTF-8, zero padded, with the
	/// padding kept when read back) and arrays take the fixed length that [MyAttribute(n)] gives;
	/// nested structs lie inline.
	/// </summary>
	public class XConvert
	{
		/// <summary>
		/// A field with compiled accessors: reflection's own GetValue/SetValue fault on the
		/// misaligned fields of Pack=1 structs on ARM64, the compiled code does not.
		/// </summary>
		private class FieldAccess
		{
			/// <summary>
			/// Gives the field's type and its MyAttribute length to GetSize, Read and Write.
			/// </summary>
			public FieldInfo m_cField;
			public Func<object, object> m_fnGet;
			public Action<object, object> m_fnSet;
		}

		/// <summary>
		/// One entry per type, built on first use and kept for the life of the process.
		/// </summary>
		private static Dictionary<Type, FieldAccess[]> m_dicFields = new Dictionary<Type, FieldAccess[]>();
		/// <summary>
		/// Holds the totals of composite types only; primitive sizes come from the switch in
		/// GetSize.
		/// </summary>
		private static Dictionary<Type, int> m_dicSizes = new Dictionary<Type, int>();

		public static T ToObject<T>(byte[] pData)
		{
			int iOffset = 0;
			// Reading starts at byte 0; bytes past the message's size are ignored.
			return ToObject<T>(pData, ref iOffset);
		}

		/// <summary>
		/// Reads one T at iOffset and moves iOffset past it. Throws when the buffer ends first.
		/// </summary>
		public static T ToObject<T>(byte[] pData, ref int iOffset)
		{
			// Sized with no field, so a top-level string or array type throws from FixedLength; T
			// must be a primitive, an enum or a composite type.
			int iSize = GetSize(typeof(T), null);
			if (pData == null || iOffset < 0 || iOffset + iSize > pData.Length)
			{
				throw new ArgumentException("XConvert: " + typeof(T).Name + " needs " + iSize + " bytes at offset "
					+ iOffset + ", the buffer holds " + (pData == null ? 0 : pData.Length));
			}
			return (T)Read(typeof(T), null, pData, ref iOffset);
		}

		public static byte[] ToByte(object obj)
		{
			// A null obj throws at GetType.
			MemoryStream stream = new MemoryStream();
			Write(obj.GetType(), null, obj, stream);
			return stream.ToArray();
		}

		public static int GetObjectSize<T>()
		{
			return GetSize(typeof(T), null);
		}

		private static FieldAccess[] GetFields(Type type)
		{
			// The lock covers the build, so two threads cannot both compile delegates for the same
			// type.
			lock (m_dicFields)
			{
				FieldAccess[] arrAccess;
				if (!m_dicFields.TryGetValue(type, out arrAccess))
				{
					// Private fields are packed too; static fields are not.
					FieldInfo[] arrFields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					// Declaration order is the order of the metadata tokens.
					Array.Sort(arrFields, (a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
					arrAccess = new FieldAccess[arrFields.Length];
					ParameterExpression pObj = Expression.Parameter(typeof(object));
					ParameterExpression pValue = Expression.Parameter(typeof(object));
					// A boxed struct is unboxed in place, so the setter writes into the box.
					Expression target = type.IsValueType ? Expression.Unbox(pObj, type) : Expression.Convert(pObj, type);
					for (int i = 0; i < arrFields.Length; i++)
					{
						MemberExpression member = Expression.Field(target, arrFields[i]);
						arrAccess[i] = new FieldAccess();
						arrAccess[i].m_cField = arrFields[i];
						// The getter returns the field's value boxed as object.
						arrAccess[i].m_fnGet = Expression.Lambda<Func<object, object>>(
							Expression.Convert(member, typeof(object)), pObj).Compile();
						// An expression cannot assign to a readonly field, so such fields use
						// FieldInfo.SetValue, which also writes into the box.
						arrAccess[i].m_fnSet = arrFields[i].IsInitOnly ? (Action<object, object>)arrFields[i].SetValue
							: Expression.Lambda<Action<object, object>>(
								Expression.Assign(member, Expression.Convert(pValue, arrFields[i].FieldType)), pObj, pValue).Compile();
					}
					m_dicFields[type] = arrAccess;
				}
				return arrAccess;
			}
		}

		private static int FixedLength(FieldInfo field)
		{
			// field is null for array elements and top-level values, so a string or array there
			// throws here.
			MyAttribute attr = (field != null) ? (MyAttribute)Attribute.GetCustomAttribute(field, typeof(MyAttribute)) : null;
			if (attr == null)
			{
				throw new InvalidOperationException("XConvert: " + (field != null ? field.DeclaringType.Name + "." + field.Name : "value")
					+ " needs a [MyAttribute(n)] length");
			}
			return attr.Length;
		}

		private static int GetSize(Type type, FieldInfo field)
		{
			// An enum takes the size of its underlying type, so an enum based on byte takes 1
			// byte.
			if (type.IsEnum)
			{
				type = Enum.GetUnderlyingType(type);
			}
			switch (Type.GetTypeCode(type))
			{
				// A bool is 1 byte and a char is 2 bytes (one UTF-16 unit).
				case TypeCode.Boolean:
				case TypeCode.Byte:
				case TypeCode.SByte:
					return 1;
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Char:
					return 2;
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Single:
					return 4;
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Double:
					return 8;
				case TypeCode.String:
					return FixedLength(field);
			}
			if (type.IsArray)
			{
				// [MyAttribute(5)] int[] takes 5 × 4 = 20 bytes. Elements are sized with no field,
				// so an array of strings throws.
				return FixedLength(field) * GetSize(type.GetElementType(), null);
			}
			// The lock covers only the lookup and the store, so two threads may compute the same
			// size at once and store the same value.
			lock (m_dicSizes)
			{
				int iSize;
				if (m_dicSizes.TryGetValue(type, out iSize))
				{
					return iSize;
				}
			}
			int iSum = 0;
			foreach (FieldAccess f in GetFields(type))
			{
				// For { int a; [MyAttribute(16)] string s; short b } the total is 4 + 16 + 2 = 22
				// bytes, and it is cached under the type.
				iSum += GetSize(f.m_cField.FieldType, f.m_cField);
			}
			lock (m_dicSizes)
			{
				m_dicSizes[type] = iSum;
			}
			return iSum;
		}

		private static object Read(Type type, FieldInfo field, byte[] pData, ref int iOffset)
		{
			if (type.IsEnum)
			{
				// The underlying number is read first, then turned into the enum value.
				return Enum.ToObject(type, Read(Enum.GetUnderlyingType(type), field, pData, ref iOffset));
			}
			object value;
			int iSize = 0;
			switch (Type.GetTypeCode(type))
			{
				// Any non-zero byte reads as true.
				case TypeCode.Boolean: value = pData[iOffset] != 0; iSize = 1; break;
				case TypeCode.Byte: value = pData[iOffset]; iSize = 1; break;
				case TypeCode.SByte: value = (sbyte)pData[iOffset]; iSize = 1; break;
				case TypeCode.Int16: value = BitConverter.ToInt16(pData, iOffset); iSize = 2; break;
				case TypeCode.UInt16: value = BitConverter.ToUInt16(pData, iOffset); iSize = 2; break;
				case TypeCode.Char: value = BitConverter.ToChar(pData, iOffset); iSize = 2; break;
				case TypeCode.Int32: value = BitConverter.ToInt32(pData, iOffset); iSize = 4; break;
				case TypeCode.UInt32: value = BitConverter.ToUInt32(pData, iOffset); iSize = 4; break;
				case TypeCode.Single: value = BitConverter.ToSingle(pData, iOffset); iSize = 4; break;
				case TypeCode.Int64: value = BitConverter.ToInt64(pData, iOffset); iSize = 8; break;
				case TypeCode.UInt64: value = BitConverter.ToUInt64(pData, iOffset); iSize = 8; break;
				case TypeCode.Double: value = BitConverter.ToDouble(pData, iOffset); iSize = 8; break;
				case TypeCode.String:
					iSize = FixedLength(field);
					// A character cut at the fixed length decodes to replacement characters.
					value = Encoding.UTF8.GetString(pData, iOffset, iSize);
					break;
				default:
					// Only arrays and composite types give null here; every primitive and string
					// returns just below.
					value = null;
					break;
			}
			if (value != null)
			{
				iOffset += iSize;
				return value;
			}
			if (type.IsArray)
			{
				Type elemType = type.GetElementType();
				// The element count comes from the field's attribute; elements are read with no
				// field.
				Array arr = Array.CreateInstance(elemType, FixedLength(field));
				for (int i = 0; i < arr.Length; i++)
				{
					arr.SetValue(Read(elemType, null, pData, ref iOffset), i);
				}
				return arr;
			}
			// A boxed struct (or a class) whose fields are filled in place.
			object obj = Activator.CreateInstance(type);
			foreach (FieldAccess f in GetFields(type))
			{
				// The setter writes into obj, which for a struct is the box that is returned, so
				// the values survive.
				f.m_fnSet(obj, Read(f.m_cField.FieldType, f.m_cField, pData, ref iOffset));
			}
			return obj;
		}

		private static void Write(Type type, FieldInfo field, object value, MemoryStream stream)
		{
			if (type.IsEnum)
			{
				Type baseType = Enum.GetUnderlyingType(type);
				// The value is converted to its underlying number and written by that type's case.
				Write(baseType, field, Convert.ChangeType(value, baseType), stream);
				return;
			}
			byte[] arrBytes = null;
			switch (Type.GetTypeCode(type))
			{
				// A bool is written as 1 or 0.
				case TypeCode.Boolean: arrBytes = new byte[] { (byte)((bool)value ? 1 : 0) }; break;
				case TypeCode.Byte: arrBytes = new byte[] { (byte)value }; break;
				case TypeCode.SByte: arrBytes = new byte[] { (byte)(sbyte)value }; break;
				case TypeCode.Int16: arrBytes = BitConverter.GetBytes((short)value); break;
				case TypeCode.UInt16: arrBytes = BitConverter.GetBytes((ushort)value); break;
				case TypeCode.Char: arrBytes = BitConverter.GetBytes((char)value); break;
				case TypeCode.Int32: arrBytes = BitConverter.GetBytes((int)value); break;
				case TypeCode.UInt32: arrBytes = BitConverter.GetBytes((uint)value); break;
				case TypeCode.Single: arrBytes = BitConverter.GetBytes((float)value); break;
				case TypeCode.Int64: arrBytes = BitConverter.GetBytes((long)value); break;
				case TypeCode.UInt64: arrBytes = BitConverter.GetBytes((ulong)value); break;
				case TypeCode.Double: arrBytes = BitConverter.GetBytes((double)value); break;
				case TypeCode.String:
					// Truncated or zero padded to the fixed length; a string passed on its own is
					// written as it is.
					byte[] arrText = (value != null) ? Encoding.UTF8.GetBytes((string)value) : new byte[0];
					// "ab" with [MyAttribute(4)] becomes 61 62 00 00; "abcdef" keeps its first 4
					// bytes.
					arrBytes = new byte[(field != null) ? FixedLength(field) : arrText.Length];
					Array.Copy(arrText, arrBytes, Math.Min(arrText.Length, arrBytes.Length));
					break;
			}
			if (arrBytes != null)
			{
				stream.Write(arrBytes, 0, arrBytes.Length);
				return;
			}
			if (type.IsArray)
			{
				Type elemType = type.GetElementType();
				Array arr = (Array)value;
				// A field's array takes the attribute's count; an array written on its own uses
				// its own length.
				int iCount = (field != null) ? FixedLength(field) : arr.Length;
				for (int i = 0; i < iCount; i++)
				{
					// With [MyAttribute(3)], an array of 5 writes 3 elements, and an array of 1
					// writes 1 element plus 2 zeroed ones.
					if (arr != null && i < arr.Length)
					{
						Write(elemType, null, arr.GetValue(i), stream);
					}
					else
					{
						// Elements missing from a short or null array go out as zeros.
						stream.Write(new byte[GetSize(elemType, null)], 0, GetSize(elemType, null));
					}
				}
				return;
			}
			// A null composite value is written as zeros of its full size, so the fields after it
			// keep their offsets.
			if (value == null)
			{
				stream.Write(new byte[GetSize(type, field)], 0, GetSize(type, field));
				return;
			}
			foreach (FieldAccess f in GetFields(type))
			{
				// Fields are written in the same order that Read fills them.
				Write(f.m_cField.FieldType, f.m_cField, f.m_fnGet(value), stream);
			}
		}
	}
}
