/// <summary>
/// This enumeration is to identify what kind of item you are looking at in 
/// the prefab. It is used and set by the PrefabLab
/// </summary>
public enum PrefabLabObjectType
{
	/// <summary>
	/// Explicit values; reordering these would change what stored numbers mean.
	/// </summary>
	Root = 0,
	SkinnedMesh = 1,
	NotSpecified = 2,
	Old = 3
}
