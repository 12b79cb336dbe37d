/*
 * Declares a single Merge taking a DeepThought Neuron node.
 */
using DeepThought;

public interface IMergable
{
	void Merge(Neuron node);
}
