/// <summary>
/// Delegate that carries the sender and the name of the changed property as a string.
/// </summary>
public delegate void SROptionsPropertyChanged(object sender, string propertyName);
