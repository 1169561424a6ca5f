/// <summary>
/// Declares load and save methods that take an ES2 reader and an ES2 writer.
/// </summary>
public interface ISaveable
{
	void Load(ES2Reader reader);
	void Save(ES2Writer writer);
}
