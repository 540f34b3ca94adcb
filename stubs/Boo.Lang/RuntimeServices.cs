// Stand-in for the Boo language runtime (Boo.Lang.Runtime.RuntimeServices) that the compiled
// scripts call: late binding by reflection on properties, fields, methods and operators.
using System;
using System.Linq;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public;

		public static object GetProperty(object target, string name)
		{
			Type type = target.GetType();
			PropertyInfo property = type.GetProperty(name, Members);
			return property != null ? property.GetValue(target) : Field(type, name).GetValue(target);
		}

		public static object SetProperty(object target, string name, object value)
		{
			Type type = target.GetType();
			PropertyInfo property = type.GetProperty(name, Members);
			if (property != null) property.SetValue(target, Coerce(value, property.PropertyType));
			else {
				FieldInfo field = Field(type, name);
				field.SetValue(target, Coerce(value, field.FieldType));
			}
			return value;
		}

		static FieldInfo Field(Type type, string name) =>
			type.GetField(name, Members) ?? throw new MissingMemberException(type.Name, name);

		// Binds the method by the given arguments, params arrays included.
		public static object Invoke(object target, string name, object[] args)
		{
			foreach (bool exact in new[] { true, false })
				foreach (MethodInfo method in target.GetType().GetMethods(Members).Where(m => m.Name == name && !m.IsGenericMethod)) {
					object[] bound = Bind(method.GetParameters(), args, exact);
					if (bound != null) return method.Invoke(target, bound);
				}
			throw new MissingMethodException(target.GetType().Name, name);
		}

		static object[] Bind(ParameterInfo[] parameters, object[] args, bool exact)
		{
			bool packed = parameters.Length > 0 && parameters[^1].IsDefined(typeof(ParamArrayAttribute));
			if (args.Length == parameters.Length) {
				object[] bound = args.Select((a, i) => Fits(a, parameters[i].ParameterType, exact)).ToArray();
				if (bound.All(b => b != Missing)) return bound;
			}
			if (!packed || args.Length < parameters.Length - 1) return null;
			Type element = parameters[^1].ParameterType.GetElementType();
			var rest = Array.CreateInstance(element, args.Length - parameters.Length + 1);
			object[] result = new object[parameters.Length];
			for (int i = 0; i < args.Length; i++) {
				object value = Fits(args[i], i < parameters.Length - 1 ? parameters[i].ParameterType : element, exact);
				if (value == Missing) return null;
				if (i < parameters.Length - 1) result[i] = value;
				else rest.SetValue(value, i - parameters.Length + 1);
			}
			result[^1] = rest;
			return result;
		}

		static readonly object Missing = new object();

		static object Fits(object arg, Type type, bool exact)
		{
			if (type.IsByRef || type.IsByRefLike) return Missing;
			if (arg == null) return type.IsValueType ? Missing : null;
			if (type.IsInstanceOfType(arg)) return arg;
			return !exact && IsNumber(arg) && (IsNumber(type) || type == typeof(object)) ? Convert.ChangeType(arg, type) : Missing;
		}

		static bool IsNumber(object value) => value != null && IsNumber(value.GetType());
		static bool IsNumber(Type type) => type.IsPrimitive && type != typeof(bool) && type != typeof(char);

		public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
		{
			if (operatorName == "op_Addition" && (lhs is string || rhs is string)) return string.Concat(lhs, rhs);
			double a = Convert.ToDouble(lhs), b = Convert.ToDouble(rhs);
			// Only these four operators exist in this stub, and any other, such as op_Multiply,
			// throws. The Boo runtime also handles the rest of the arithmetic and comparison
			// operators.
			switch (operatorName) {
				case "op_LessThan": return a < b;
				case "op_GreaterThan": return a > b;
				case "op_Addition": return Arithmetic(a + b, lhs, rhs);
				case "op_Subtraction": return Arithmetic(a - b, lhs, rhs);
				default: throw new MissingMethodException("operator", operatorName);
			}
		}

		// The result takes the wider of the two number types, at least int.
		static object Arithmetic(double result, object lhs, object rhs)
		{
			TypeCode code = (TypeCode)Math.Max((int)TypeCode.Int32, Math.Max((int)Type.GetTypeCode(lhs.GetType()), (int)Type.GetTypeCode(rhs.GetType())));
			return Convert.ChangeType(result, code);
		}

		public static object InvokeUnaryOperator(string operatorName, object operand)
		{
			if (operatorName != "op_UnaryNegation") throw new MissingMethodException("operator", operatorName);
			return Arithmetic(-Convert.ToDouble(operand), operand, 0);
		}

		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool b) return b;
			if (IsNumber(value)) return Convert.ToDouble(value) != 0;
			MethodInfo implicitBool = value.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)
				.FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == typeof(bool));
			return implicitBool == null || (bool)implicitBool.Invoke(null, new[] { value });
		}

		public static object Coerce(object value, Type toType) =>
			value == null || toType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, toType);

		public static bool EqualityOperator(object lhs, object rhs) =>
			IsNumber(lhs) && IsNumber(rhs) ? Convert.ToDouble(lhs) == Convert.ToDouble(rhs) : Equals(lhs, rhs);

		// target[args] when name is empty, else target.name[args].
		public static object GetSlice(object target, string name, object[] args)
		{
			// Only arrays are indexed here, by the first argument; the Boo runtime also uses a
			// type's indexer for other targets.
			var array = (Array)(name == string.Empty ? target : GetProperty(target, name));
			return array.GetValue(Convert.ToInt32(args[0]));
		}

		public static float UnboxSingle(object value) => Convert.ToSingle(value);

		public static string op_Addition(string lhs, object rhs) => lhs + rhs;
	}
}
