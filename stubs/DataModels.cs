// Stand-in for the host program that loads the plug-in: its measurement data types.
// Only the members that the plug-in, the example host and the tests call.
namespace Agilent.B1500.DataModels
{
	public interface IQualifiedDouble
	{
		double Value { get; }
	}

	public class FullScaleQualifiedDouble : IQualifiedDouble
	{
		public FullScaleQualifiedDouble(double value)
		{
			this.value = value;
		}

		public double Value
		{
			get { return this.value; }
		}

		private readonly double value;
	}

	public interface IQualifiedDoubleVectorCollection
	{
		int Count { get; }

		IQualifiedDouble[] this[int index] { get; }
	}

	public class QualifiedDoubleVectorCollection : IQualifiedDoubleVectorCollection
	{
		public QualifiedDoubleVectorCollection(IQualifiedDouble[][] vectors)
		{
			this.vectors = vectors;
		}

		public int Count
		{
			get { return this.vectors.Length; }
		}

		public IQualifiedDouble[] this[int index]
		{
			get { return this.vectors[index]; }
		}

		private readonly IQualifiedDouble[][] vectors;
	}
}
