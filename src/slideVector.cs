/// <summary>
/// Names a slide direction: none, left or right.
/// </summary>
internal enum slideVector
{
	nullVector,
	left,
	right
}
