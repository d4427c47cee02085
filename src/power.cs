/// <summary>
/// An empty internal class that declares no fields or methods.
/// </summary>
internal class power {
}
