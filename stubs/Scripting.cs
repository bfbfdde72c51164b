// Stand-in for the host program that loads the plug-in: the script engine's objects and pool.
// Only the members that the plug-in, the example host and the tests call.
using System;
using System.Collections;
using Agilent.B1500.DataModels;
using Agilent.B1500.Scripting.ServiceInterface;

namespace Agilent.B1500.Scripting.ServiceInterface
{
	public interface IIdentifiableScriptObject
	{
		string Label { get; }
	}
}

namespace Agilent.B1500.Scripting
{
	public class ScriptingException : Exception
	{
		public ScriptingException(string message)
			: base(message)
		{ }
	}

	/// <summary>A script value; <see cref="Value"/> is what an evaluation gives.</summary>
	public abstract class ScriptDataType
	{
		protected ScriptDataType(object value)
		{
			this.Value = value;
		}

		internal readonly object Value;
	}

	public class NumericType : ScriptDataType
	{
		public NumericType(double value)
			: base(new FullScaleQualifiedDouble(value))
		{ }
	}

	public class StringType : ScriptDataType
	{
		public StringType(string value)
			: base(value)
		{ }
	}

	public class VectorDataType : ScriptDataType
	{
		public VectorDataType(QualifiedDoubleVectorCollection value)
			: base(value)
		{ }
	}

	/// <summary>A named script object holding a value of one data type.</summary>
	public abstract class IdentifiableScriptObject : IIdentifiableScriptObject
	{
		protected IdentifiableScriptObject(string label, ScriptDataType data)
		{
			this.label = label;
			this.data = data;
		}

		public string Label
		{
			get { return this.label; }
		}

		internal Type EvaluationType
		{
			get { return this.data.GetType(); }
		}

		/// <summary>A number as IQualifiedDouble, a string as string, a vector as IQualifiedDoubleVectorCollection.</summary>
		public object DoEvaluation()
		{
			return this.data.Value;
		}

		private readonly string label;
		protected ScriptDataType data;
	}

	public class Variable : IdentifiableScriptObject
	{
		public Variable(string label, ScriptDataType data)
			: base(label, data)
		{ }

		/// <summary>Stores a new value of the variable's own data type.</summary>
		public void Assign(ScriptDataType value)
		{
			if (value.GetType() != this.EvaluationType)
			{
				throw new ScriptingException("Cannot assign " + value.GetType().Name + " to " + this.Label);
			}
			this.data = value;
		}
	}

	public class Constant : IdentifiableScriptObject
	{
		public Constant(string label, ScriptDataType data)
			: base(label, data)
		{ }
	}

	/// <summary>The script objects of one scope; lookups go on to the parent scope.</summary>
	public class IdentifiableScriptObjectPool
	{
		public IdentifiableScriptObjectPool()
			: this(null)
		{ }

		public IdentifiableScriptObjectPool(IdentifiableScriptObjectPool parent)
		{
			this.parent = parent;
		}

		public IdentifiableScriptObjectPool Parent
		{
			get { return this.parent; }
		}

		public ICollection Pool
		{
			get { return this.objects; }
		}

		public void Add(IIdentifiableScriptObject scriptObject)
		{
			this.objects.Add(scriptObject);
		}

		/// <summary>Finds an object by label here, then in the parents; null when there is none.</summary>
		public IIdentifiableScriptObject QueryObject(string label)
		{
			foreach (IIdentifiableScriptObject o in this.objects)
			{
				if (o.Label == label)
				{
					return o;
				}
			}
			return (this.parent != null) ? this.parent.QueryObject(label) : null;
		}

		/// <summary>
		/// A pool of the objects of type <paramref name="idType"/> whose data type is
		/// <paramref name="evaluationType"/>; its parent is the same query on the parent pool.
		/// </summary>
		public IdentifiableScriptObjectPool QueryObjectsByIDAndTypedEvaluationType(Type idType, Type evaluationType)
		{
			IdentifiableScriptObjectPool result = new IdentifiableScriptObjectPool(
				(this.parent != null) ? this.parent.QueryObjectsByIDAndTypedEvaluationType(idType, evaluationType) : null);
			foreach (IIdentifiableScriptObject o in this.objects)
			{
				IdentifiableScriptObject typed = o as IdentifiableScriptObject;
				if (idType.IsInstanceOfType(o) && typed != null && typed.EvaluationType == evaluationType)
				{
					result.Add(o);
				}
			}
			return result;
		}

		private readonly IdentifiableScriptObjectPool parent;
		private readonly ArrayList objects = new ArrayList();
	}

	/// <summary>
	/// Plain stand-in for the host's expression language: an expression that is the name of a
	/// Variable or Constant in the pool gives that object; anything else is a ScriptingException.
	/// </summary>
	public class ExpressionParser
	{
		public IdentifiableScriptObject Parse(string expression, IdentifiableScriptObjectPool pool)
		{
			IdentifiableScriptObject found = pool.QueryObject(expression) as IdentifiableScriptObject;
			if (found == null)
			{
				throw new ScriptingException("Cannot evaluate: " + expression);
			}
			return found;
		}
	}
}
