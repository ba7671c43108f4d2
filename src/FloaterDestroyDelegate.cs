/// <summary>
/// Called when a floater is destroyed, so whoever holds it can let it go.
/// </summary>
public delegate void FloaterDestroyDelegate(Floater floater);
