using UnityEngine;
using DeepThought;

/// <summary>
/// Triggered once an XML file has completed loading.
/// </summary>
/// <param name="parameter">Parameter.</param>
/// <param name="xml">Xml.</param>
public delegate void OnXMLLoadComplete(Neuron parameter, string xml);
