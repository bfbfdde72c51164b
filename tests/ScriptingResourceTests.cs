/*
 * Writes numeric, string and jagged vector variables through ScriptVariable and reads them back
 * through new wrappers on the same pool. It also checks that a Constant cannot be changed and that
 * an unknown name is rejected when the wrapper is built.
 */
using System;
using Agilent.B1500.DataModels;
using Agilent.B1500.DialogboxInterface;
using Agilent.B1500.Scripting;
using Xunit;

namespace DialogboxInterface.Tests
{
	public class ScriptingResourceTests
	{
		[Fact]
		public void ScriptVariableWritesAndReadsBackEachType()
		{
			IdentifiableScriptObjectPool pool = new IdentifiableScriptObjectPool();
			pool.Add(new Variable("n", new NumericType(0)));
			pool.Add(new Variable("s", new StringType("")));
			// The vector variable starts with zero rows, so any vectors read back later must come
			// from SetValue.
			pool.Add(new Variable("v", new VectorDataType(new QualifiedDoubleVectorCollection(new IQualifiedDouble[0][]))));
			double[][] vectors = { new[] { 1.0, 2.0 }, new[] { 3.0 } };

			new ScriptVariable("n", pool).SetValue(2.5);
			new ScriptVariable("s", pool).SetValue("text");
			new ScriptVariable("v", pool).SetValue(vectors);

			// Each read uses a new wrapper, so the value must be stored in the pool's variable
			// rather than in the wrapper.
			Assert.Equal(2.5, new ScriptVariable("n", pool).GetValue());
			Assert.Equal("text", new ScriptVariable("s", pool).GetValue());
			Assert.Equal(vectors, (double[][])new ScriptVariable("v", pool).GetValue());
			// An expression that names only a variable evaluates to that variable's current value.
			Assert.Equal(vectors, (double[][])new ScriptExpression("v", pool).GetValue());
		}

		[Fact]
		public void ConstantReadsButDoesNotChangeAndUnknownNamesAreRefused()
		{
			IdentifiableScriptObjectPool pool = new IdentifiableScriptObjectPool();
			pool.Add(new Constant("K", new NumericType(4)));
			ScriptVariable constant = new ScriptVariable("K", pool);

			Assert.False(constant.CanChange);
			// This call does not throw, and the next assertion shows the constant keeps 4.
			constant.SetValue(9);
			Assert.Equal(4.0, constant.GetValue());
			Assert.Throws<ArgumentException>(() => new ScriptVariable("missing", pool));
		}
	}
}
