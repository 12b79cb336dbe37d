/*
 * Declares a single Override taking a DeepThought Neuron node.
 */
using DeepThought;

public interface IOverridable
{
	void Override(Neuron node);
}
