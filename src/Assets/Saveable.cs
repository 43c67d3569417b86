// Something that writes itself to a TinyXmlWriter and reads itself back from a TinyXmlReader.
internal interface Saveable
{
    void Load(TinyXmlReader reader);

    void Save(TinyXmlWriter writer);
}
