/// <summary>
/// Something that carries a readable and writable integer NameID.
/// </summary>
public interface INameObjectProperty
{
	int NameID { get; set; }
}
