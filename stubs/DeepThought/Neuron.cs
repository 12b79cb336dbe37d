// Stand-in for the in-house application framework's data tree: a neuron is a named node with a
// text value and child neurons; a Value is a text or number held for an owner.
using System.Collections.Generic;
using System.Globalization;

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

		public Neuron parent { get { return _parent; } }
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

		public string getText() { return _text; }
		public void setText(string text) { _text = text ?? ""; }
		public float getNumber()
		{
			float f;
			return float.TryParse(_text, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
		}
		public void setNumber(float number) { _text = number.ToString(CultureInfo.InvariantCulture); }
	}
}
