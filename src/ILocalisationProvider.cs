/*
 * Looks up strings, descriptions and Neuron metadata by path.
 */
using DeepThought;

public interface ILocalisationProvider
{
	string GetString(string path);

	string GetStringOrEmpty(string path);

	string GetStringDescription(string path);

	Neuron GetMetadata(string path, string data);
}
