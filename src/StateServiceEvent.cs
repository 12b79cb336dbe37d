using DeepThought;

/// <summary>
/// The delegate you include with an event notification that you wish to service
/// </summary>
public delegate void StateServiceEvent(Neuron eData);
