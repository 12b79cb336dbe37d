// Stand-in for the in-house application framework's data tree: a neuron is a named node with a
// text value and child neurons, built from XML (an element's name picks the neuron's type from
// NeuronFactoryStore, its name attribute names it, its other attributes and child elements become
// child neurons, its text is its Text); a Value is a text or number held for an owner.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;

namespace DeepThought
{
	public class CreationParameters
	{
		public string name;
		public string text;
	}

	public class Neuron
	{
		Neuron _parent;
		string _name;
		public readonly List<Neuron> children = new List<Neuron>();

		public Neuron(Neuron parent, CreationParameters param)
		{
			_parent = parent;
			_name = param != null && param.name != null ? param.name : "";
			Text = param != null && param.text != null ? param.text : "";
			if (parent != null) parent.children.Add(this);
		}

		public string getName() { return _name; }

		public string Text { get; set; }
		public float Number
		{
			get
			{
				float f;
				return float.TryParse(Text, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
			}
			set { Text = value.ToString(CultureInfo.InvariantCulture); }
		}

		public Neuron tryGetChild(string name)
		{
			foreach (Neuron child in children)
			{
				if (child._name == name) return child;
			}
			return null;
		}

		/// <summary>"/a/b" from the root of the tree, "a/b" from this neuron; null when absent.</summary>
		public Neuron getNeuron(string path)
		{
			Neuron n = this;
			if (path.StartsWith("/"))
			{
				while (n._parent != null) n = n._parent;
			}
			foreach (string part in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
			{
				n = part == ".." ? n._parent : n.tryGetChild(part);
				if (n == null) return null;
			}
			return n;
		}

		/// <summary>Creates the neurons the XML describes under this one and returns the first.</summary>
		public Neuron add(string xml, CreationParameters param)
		{
			XElement root = XElement.Parse("<neurons>" + xml + "</neurons>");
			Neuron first = null;
			foreach (XElement e in root.Elements())
			{
				Neuron n = Build(this, e);
				if (first == null) first = n;
			}
			return first;
		}

		public static Neuron Build(Neuron parent, XElement e)
		{
			CreationParameters p = new CreationParameters();
			p.name = (string)e.Attribute("name") ?? e.Name.LocalName;
			p.text = e.HasElements ? "" : e.Value;
			Neuron n = NeuronFactoryStore.create(e.Name.LocalName, parent, p);
			foreach (XAttribute a in e.Attributes())
			{
				if (a.Name.LocalName != "name") new Neuron(n, new CreationParameters { name = a.Name.LocalName, text = a.Value });
			}
			foreach (XElement child in e.Elements()) Build(n, child);
			n.onChildrenCreated();
			return n;
		}

		/// <summary>Called once the neurons under this one that its data describes exist.</summary>
		protected virtual void onChildrenCreated() { }
	}

	public class Value
	{
		readonly Neuron _owner;
		string _text;

		public Value(Neuron owner, string text)
		{
			_owner = owner;
			_text = text ?? "";
		}

		public void setText(string text) { _text = text ?? ""; }
		public float getNumber()
		{
			float f;
			return float.TryParse(_text, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
		}
		public void setNumber(float number) { _text = number.ToString(CultureInfo.InvariantCulture); }
	}

	/// <summary>Which neuron type an XML element's name creates.</summary>
	public static class NeuronFactoryStore
	{
		static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

		public static void add<T>(string name) where T : Neuron { _types[name] = typeof(T); }

		public static Neuron create(string name, Neuron parent, CreationParameters param)
		{
			Type t;
			if (_types.TryGetValue(name, out t)) return (Neuron)Activator.CreateInstance(t, parent, param);
			return new Neuron(parent, param);
		}
	}

	/// <summary>A neuron that is a service of the application: it registers itself in Facades.</summary>
	public class Facade : Neuron
	{
		public Facade(Neuron parent, CreationParameters param) : base(parent, param)
		{
			for (Type t = GetType(); t != typeof(Facade); t = t.BaseType)
			{
				typeof(Facades<>).MakeGenericType(t).GetProperty("Instance").SetValue(null, this);
			}
		}
	}

	/// <summary>The root of the application's tree.</summary>
	public class DeepThoughtRoot : Facade
	{
		public DeepThoughtRoot(Neuron parent, CreationParameters param) : base(parent, param) { }
	}

	/// <summary>
	/// An event: each child "action" names a neuron by path (target), a method of it and an optional
	/// string argument (arg); Send performs them in order.
	/// </summary>
	public class Synapse : Neuron
	{
		public Synapse(Neuron parent, CreationParameters param) : base(parent, param) { }

		public void Send()
		{
			foreach (Neuron action in children)
			{
				if (action.getName() != "action") continue;
				string path = action.tryGetChild("target") != null ? action.tryGetChild("target").Text : "";
				string method = action.tryGetChild("method") != null ? action.tryGetChild("method").Text : "";
				Neuron target = getNeuron(path);
				System.Reflection.MethodInfo m = target == null ? null : target.GetType().GetMethod(method);
				if (m == null)
				{
					UnityEngine.Debug.LogWarning("Synapse::Send - " + getName() + " cannot call " + path + "." + method);
					continue;
				}
				Neuron arg = action.tryGetChild("arg");
				m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { arg != null ? arg.Text : "" });
			}
		}
	}
}

/// <summary>The facade of each type that the application created.</summary>
public static class Facades<T> where T : class
{
	public static T Instance { get; set; }
}
