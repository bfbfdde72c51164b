using System;
using Agilent.B1500.DataModels;
using Agilent.B1500.Scripting;
using Agilent.B1500.Transport;
using Agilent.B1500.Scripting.ServiceInterface;
using System.Collections.Specialized;
namespace Agilent.B1500.DialogboxInterface
{
	#region Frequently used scripting class
	/// <summary>
	/// This class compute the value of script expression. 
	/// </summary>
    public class ScriptExpression
    {
		#region Constructors
        /// <summary>
        /// Creates an instance of <see cref="ScriptExpression"/>.
        /// </summary>
        /// <param name="expression">expression to be evaluated</param>
		/// <param name="pool">script object pool</param>
        public ScriptExpression(string expression, IdentifiableScriptObjectPool pool)
        {
            if (expression != null && expression.Length > 0 && pool != null)
            {
                ExpressionParser parser = new ExpressionParser();
                // Evaluated once in the constructor; parse or evaluation errors throw from here,
                // and GetValue only reads the stored result.
                this.val = parser.Parse(expression, pool).DoEvaluation();
            }
            else
            {
                // Also thrown for an empty expression and for a null pool, not only for a null
                // expression.
                throw new ArgumentNullException();
            }
        }
		#endregion

		#region Public methods
        /// <summary>
        /// Get computed value.
        /// </summary>
        /// <param name="val">target reference variable to store computed value</param>
        public void GetValue(ref string val)
        {
            // The ref overloads leave the target unchanged when the value has a different type.
            if (this.GetValue() is string)
            {
                val = (string)this.GetValue();
            }
        }

        /// <summary>
        /// Get computed value.
        /// </summary>
        /// <param name="val">target reference variable to store computed value</param>
        public void GetValue(ref double val)
        {
            if (this.GetValue() is double)
            {
                val = (double)this.GetValue();
            }
        }

        /// <summary>
        /// Get computed value.
        /// </summary>
        /// <param name="val">target reference variable to store computed value</param>
        public void GetValue(ref double[][] val)
        {
            if (this.GetValue() is double[][])
            {
                val = (double[][])this.GetValue();
            }
        }

        /// <summary>
        /// Evaluate script expression.
        /// </summary>
        /// <returns>evaluated result</returns>
        public object GetValue()
        {
            object myVal = this.val;

            if (myVal is IQualifiedDouble)
            {
                // Numbers are reduced to a plain double, dropping their qualifier.
                myVal = ((IQualifiedDouble)myVal).Value;
            }
            else if (myVal is IQualifiedDoubleVectorCollection)
            {
                // A vector collection becomes a jagged array, one row per vector.
                myVal = this.createVectorArray((IQualifiedDoubleVectorCollection)myVal);
            }

            return myVal;
        }
		#endregion
		
		#region Private methods
        /// <summary>
        /// Create double type 2-dimensional array.
        /// </summary>
        /// <param name="vectors">which contains 2-dimensional vector/number scripting data</param>
        /// <returns>recreated  double type 2-dimensional array</returns>
        private double[][] createVectorArray(IQualifiedDoubleVectorCollection vectors)
        {
            double[][] vectorArray = new double[vectors.Count][];
            for (int i = 0; i < vectors.Count; ++i)
            {
                IQualifiedDouble[] items = vectors[i];
                double[] array = new double[items.Length];
                for (int j = 0; j < items.Length; j++)
                {
                    array[j] = items[j].Value;
                }
                vectorArray[i] = array;
            }

            return vectorArray;
        }
		#endregion
		
		#region Private variables
		// variable to store the computed value of expression
        private object val;
		#endregion
    }

	/// <summary>
	/// This class retireve various scripting objects in script object pool.
	/// </summary>
    public class ScriptObject
    {
		#region Constructors
        /// <summary>
        /// Creates an instance of <see cref="ScriptObject"/>.
        /// </summary>
        /// <param name="pool">source of data to look for</param>
        public ScriptObject(IdentifiableScriptObjectPool pool)
        {
            if (pool != null)
            {
                this.pool = pool;
                this.systemReservedName = false;
            }
            else
            {
                throw new ArgumentNullException();
            }
        }
		#endregion
		
		#region Public methods
		#region 01. get specific object instance
        /// <summary>
        /// Find script object instance in script pool.
        /// </summary>
        /// <param name="variableName">name of variable to find</param>
        /// <returns>script object instance looking for</returns>
        public IIdentifiableScriptObject GetObject(string variableName)
        {
            IIdentifiableScriptObject myObject = null;

            if (variableName != null && variableName.Length > 0)
            {
                myObject = this.pool.QueryObject(variableName);
            }

            return myObject;
        }


        /// <summary>
        /// Find script object instances by numeric variable in script pool.
        /// </summary>
        /// <returns>script object instance looking for</returns>
		public IIdentifiableScriptObject[] GetObjectsByNumericVariable()
		{
			IdentifiableScriptObjectPool p = this.pool.QueryObjectsByIDAndTypedEvaluationType(typeof(Variable), typeof(NumericType));
			return this.createObjectArray(p);
		}

        /// <summary>
        /// Find script object instances by string variable in script pool.
        /// </summary>
        /// <returns>script object instance looking for</returns>
		public IIdentifiableScriptObject[] GetObjectsByStringVariable()
		{
			IdentifiableScriptObjectPool p = this.pool.QueryObjectsByIDAndTypedEvaluationType(typeof(Variable), typeof(StringType));
			return this.createObjectArray(p);
		}

        /// <summary>
        /// Find script object instances by vector variable in script pool.
        /// </summary>
        /// <returns>script object instance looking for</returns>
		public IIdentifiableScriptObject[] GetObjectsByVectorVariable()
		{
			IdentifiableScriptObjectPool p = this.pool.QueryObjectsByIDAndTypedEvaluationType(typeof(Variable), typeof(VectorDataType));
			return this.createObjectArray(p);
        }


        private IIdentifiableScriptObject[] createObjectArray(IdentifiableScriptObjectPool pool)
        {
            System.Collections.ArrayList objects = new System.Collections.ArrayList();
            // Walks up the parent pools, so variables from outer scopes are included after the
            // inner ones.
            for ( ; pool != null; pool = pool.Parent)
            {
                objects.AddRange(pool.Pool);
            }

            return (IIdentifiableScriptObject[])objects.ToArray(
				typeof(IIdentifiableScriptObject));
        }
		#endregion

		#region 02. get variable name
        /// <summary>
        /// Get variable names of numeric type in script pool.
        /// </summary>
        /// <returns>array of variable names</returns>
        public string[] GetObjectNamesByNumericVariable()
        {
			return this.createObjectNameArray(this.GetObjectsByNumericVariable());
        }

        /// <summary>
        /// Get variable names of string type in script pool.
        /// </summary>
        /// <returns>array of variable names</returns>
        public string[] GetObjectNamesByStringVariable()
        {
			return this.createObjectNameArray(this.GetObjectsByStringVariable());
        }

        /// <summary>
        /// Get variable names of vector type in script pool.
        /// </summary>
        /// <returns>array of variable names</returns>
        public string[] GetObjectNamesByVectorVariable()
        {
			return this.createObjectNameArray(this.GetObjectsByVectorVariable());
		}


		private string[] createObjectNameArray(IIdentifiableScriptObject[] sobjs)
		{
            StringCollection nameArray = new StringCollection();

			foreach(IIdentifiableScriptObject o in sobjs)
            {
                string name = o.Label;
                // Names starting with "@" are left out, because systemReservedName is always false
                // here.
                if (!name.StartsWith("@") || this.systemReservedName)
                {
                    nameArray.Add(name);
                }
            }

            string[] allElement = new string[nameArray.Count];
            nameArray.CopyTo(allElement, 0);
            // Sorted so lists appear in name order whatever the pool order is.
            Array.Sort(allElement);

            return allElement;
		}
		#endregion
		#endregion

		#region Private variables
		// pool to look for script objects
		private IdentifiableScriptObjectPool pool;

		// indicator to include system reserved names starting with '@'
		private bool systemReservedName;
		#endregion
	}


	/// <summary>
	/// This class assign a value to variable and get value of variables defined in script object pool.
	/// </summary>
	public class ScriptVariable
	{
		#region Constructors
		/// <summary>
		/// Creates an instance of <see cref="ScriptVariable"/>.
		/// </summary>
		/// <param name="variableName">scripting variable to access</param>
		/// <param name="pool">object pool where variable is defined</param>
		public ScriptVariable(string variableName, IdentifiableScriptObjectPool pool)
		{
			if (variableName != null && variableName.Length > 0 && pool != null)
			{
				this.variableName = variableName;

				this.scriptObject = new ScriptObject(pool);
				// Throws unless the name is a Variable or a Constant in the pool.
				if (this.isVariable == false && this.isConstant == false)
				{
					throw new ArgumentException();
				}
			}
			else
			{
				throw new ArgumentNullException();
			}
		}
		#endregion

		#region Public properties
		/// <summary>
		/// Check whether variable can change or not
		/// </summary>
		public bool CanChange
		{
			get
			{
				// Only a Variable can be written; a Constant is read-only.
				return this.isVariable;
			}
		}
		#endregion


		#region Gets Value
		/// <summary>
		/// Get value of variable.
		/// </summary>
		/// <param name="val">target reference variable to store value of variable</param>
		public void GetValue(ref string val)
		{
			if (this.GetValue() is string)
			{
				val = (string)this.GetValue();
			}
		}

		/// <summary>
		/// Get value of variable.
		/// </summary>
		/// <param name="val">target reference variable to store value of variable</param>
		public void GetValue(ref double val)
		{
			if (this.GetValue() is double)
			{
				val = (double)this.GetValue();
			}
		}

		/// <summary>
		/// Get value of variable.
		/// </summary>
		/// <param name="val">target reference variable to store value of variable</param>
		public void GetValue(ref double[][] val)
		{
			if (this.GetValue() is double[][])
			{
				val = (double[][])this.GetValue();
			}
		}
		
		// This property retrieve a variable value in particular pool.
		/// <summary>
		/// Retrieve the variable value in script object pool.
		/// </summary>
		public object GetValue()
		{
			IIdentifiableScriptObject scriptObject = this.scriptObject.GetObject(this.variableName);

			object val = null;
			if (scriptObject is Variable)
			{
				// The object is looked up on every call, so the value is always current.
				val = ((Variable)scriptObject).DoEvaluation();
			}
			else if (scriptObject is Constant)
			{
				// Property type is defined as constant type.
				val = ((Constant)scriptObject).DoEvaluation();
			}

			// convert script data model to system model
			if (val != null)
			{
				if (val is IQualifiedDouble)
				{
					val = ((IQualifiedDouble)val).Value;
				}
				else if (val is IQualifiedDoubleVectorCollection)
				{
					val = this.createVectorArray((IQualifiedDoubleVectorCollection)val);
				}
			}
			
			return val;
		}
		#endregion

		#region Sets Value
		/// <summary>
		/// Set value of variable.
		/// </summary>
		public void SetValue(string val)
		{
			// A null string is stored as an empty string.
			this.setValue(new StringType((val != null) ? val : string.Empty));
		}

		/// <summary>
		/// Set value of variable.
		/// </summary>
		public void SetValue(double val)
		{
			this.setValue(new NumericType(val));
		}

		/// <summary>
		/// Set value of variable.
		/// </summary>
		public void SetValue(double[][] val)
		{		
			this.setValue(new VectorDataType(this.createVectorCollection(val)));
		}


		// Set the value to pool legalized variable
		private void setValue(ScriptDataType val)
		{
			if (val != null)
			{
				IIdentifiableScriptObject scriptObject = this.scriptObject.GetObject(this.variableName);
				// Assignment is skipped without error when the name is not a Variable.
				if (scriptObject is Variable)
				{
					((Variable)scriptObject).Assign(val);
				}
			}
			else
			{
				throw new ArgumentNullException();
			}
		}
		#endregion


		#region Private methods which converts type between script data model and system model
        /// <summary>
        /// Convert vectors to double type 2-dimensional array.
        /// </summary>
        /// <param name="vectors">which contains 2-dimensional vector/number scripting data</param>
        /// <returns>recreated  double type 2-dimensional array</returns>
        private double[][] createVectorArray(IQualifiedDoubleVectorCollection vectors)
		{
			double[][] vectorArray = new double[vectors.Count][];
			for (int i = 0; i < vectors.Count; ++i)
			{
				IQualifiedDouble[] items = vectors[i];
				double[] array = new double[items.Length];
				for (int j = 0; j < items.Length; j++)
				{
					array[j] = items[j].Value;
				}
				vectorArray[i] = array;
			}
			
			return vectorArray;
		}

        /// <summary>
        /// Convert double type 2-dimensional array to vectors.
        /// </summary>
        /// <param name="varray">double type 2-dimensional array</param>
        /// <returns>vectors which contains 2-dimensional vector/number scripting data</returns>
        private QualifiedDoubleVectorCollection createVectorCollection(double[][] varray)
		{		
			IQualifiedDouble[][] values = new IQualifiedDouble[varray.Length][];
			for (int i = 0; i < varray.Length; ++i)
			{
				double[] array = varray[i];
				IQualifiedDouble[] items = new IQualifiedDouble[array.Length];
				for (int j = 0; j < array.Length; j++)
				{
					// Each value is wrapped as a FullScaleQualifiedDouble.
					items[j] = new FullScaleQualifiedDouble(array[j]);
				}
				values[i] = items;
			}
			
			return new QualifiedDoubleVectorCollection(values);
		}
		#endregion
		
		#region Private properties for internal use
		private bool isVariable
		{
			get
			{
				IIdentifiableScriptObject scriptObject = this.scriptObject.GetObject(this.variableName);

				return (scriptObject is Variable);
			}
		}

		private bool isConstant
		{
			get
			{
				IIdentifiableScriptObject scriptObject = this.scriptObject.GetObject(this.variableName);

				return (scriptObject is Constant);
			}
		}
		#endregion

		#region Private variables
		// name of variable
		private string variableName;

		// scripting object handler
		private ScriptObject scriptObject;
        #endregion
	}
    #endregion
}
