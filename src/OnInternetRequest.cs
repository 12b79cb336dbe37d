using DeepThought;

/// <summary>
/// Used to signal communication failure or internet availability.
/// </summary>
public delegate void OnInternetRequest(bool isOnline);

/// <summary>
/// Triggered once a save has completed.  Send to true if the data was saved successfully, false if not.
/// </summary>
public delegate void OnSaveComplete(bool success);
