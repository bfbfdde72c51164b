// Stand-in for the host program that loads the plug-in: its setup storage.
// Only the members that the plug-in, the example host and the tests call.
using System.Collections.Generic;

namespace Agilent.B1500.Transport
{
	/// <summary>A named list of parameters (name, index, value).</summary>
	public class GenericSetup
	{
		public GenericSetup(string name)
		{
			this.name = name;
		}

		public string Name
		{
			get { return this.name; }
		}

		/// <summary>A view on this setup's parameters: what is added to it is added to the setup.</summary>
		public IParameterPack CreateParameterPack()
		{
			return new ParameterPack(this.parameters);
		}

		private readonly string name;
		private readonly List<Parameter> parameters = new List<Parameter>();

		private class ParameterPack : IParameterPack
		{
			public ParameterPack(List<Parameter> parameters)
			{
				this.parameters = new ParameterCollection(parameters);
			}

			public ParameterCollection Parameters
			{
				get { return this.parameters; }
			}

			public void AddParameter(string name, int index, string value)
			{
				this.parameters.List.Add(new Parameter(name, index, value));
			}

			private readonly ParameterCollection parameters;
		}
	}

	public interface IParameterPack
	{
		void AddParameter(string name, int index, string value);

		ParameterCollection Parameters { get; }
	}

	public class ParameterCollection
	{
		internal ParameterCollection(List<Parameter> list)
		{
			this.List = list;
		}

		/// <summary>The parameter at a position of the list.</summary>
		public Parameter this[int position]
		{
			get { return this.List[position]; }
		}

		/// <summary>The first parameter of that name, or null.</summary>
		public Parameter this[string name]
		{
			get { return this.List.Find(p => p.Name == name); }
		}

		/// <summary>The parameter of that name and index, or null.</summary>
		public Parameter this[string name, int index]
		{
			get { return this.List.Find(p => p.Name == name && p.Index == index); }
		}

		/// <summary>The positions of the parameters of that name.</summary>
		public int[] IndicesOf(string name)
		{
			List<int> positions = new List<int>();
			for (int i = 0; i < this.List.Count; i++)
			{
				if (this.List[i].Name == name)
				{
					positions.Add(i);
				}
			}
			return positions.ToArray();
		}

		internal readonly List<Parameter> List;
	}

	public class Parameter
	{
		public Parameter(string name, int index, string value)
		{
			this.Name = name;
			this.Index = index;
			this.value = value;
		}

		public void GetValue(ref string value)
		{
			value = this.value;
		}

		public readonly string Name;
		public readonly int Index;
		private readonly string value;
	}
}
