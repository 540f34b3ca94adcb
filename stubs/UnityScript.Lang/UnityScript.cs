// Stand-in for the UnityScript language runtime (UnityScript.Lang) that the compiled scripts call:
// its dynamic Array and late-bound calls that write changed value types back to their owners.
using System.Collections;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
	public class Array : CollectionBase
	{
		// Setting the index Count appends.
		public object this[int index]
		{
			get => InnerList[index];
			set { if (index == Count) InnerList.Add(value); else InnerList[index] = value; }
		}
	}

	public static class UnityRuntimeServices
	{
		public static object Invoke(object target, string name, object[] args, System.Type scriptBaseType) =>
			RuntimeServices.Invoke(target, name, args);

		public static void PropagateValueTypeChanges(ValueTypeChange[] changes)
		{
			foreach (ValueTypeChange change in changes)
				if (!change.Propagate()) break;
		}

		public abstract class ValueTypeChange
		{
			public abstract bool Propagate();
		}

		// A value read from target.member and changed: written back when it is a value type.
		public class MemberValueTypeChange : ValueTypeChange
		{
			readonly object target;
			readonly string member;
			readonly object value;

			public MemberValueTypeChange(object target, string member, object value)
			{
				this.target = target;
				this.member = member;
				this.value = value;
			}

			public override bool Propagate()
			{
				if (value == null || !value.GetType().IsValueType) return false;
				RuntimeServices.SetProperty(target, member, value);
				return true;
			}
		}
	}
}
