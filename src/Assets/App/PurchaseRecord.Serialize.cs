/*
 * Reads and writes one purchase as a "Purchase" element holding ProductID and AndroidSKU.
 */
namespace App
{
    internal partial class PurchaseRecord
    {
        private void Serialize(TinyXmlReader reader)
        {
            string value;
            // Each field is kept only when present, so a missing tag leaves the current value
            // unchanged.
            if (reader.ReadString("ProductID", out value))
                ProductID = value;
            if (reader.ReadString("AndroidSKU", out value))
                AndroidSKU = value;
            reader.ReachedEnd("Purchase");
        }

        private void Serialize(TinyXmlWriter writer)
        {
            writer.WriteOpenTag("Purchase");
            // Null values are written as empty strings.
            writer.WriteString("ProductID", ProductID ?? string.Empty);
            writer.WriteString("AndroidSKU", AndroidSKU ?? string.Empty);
            writer.WriteCloseTag("Purchase");
        }
    }
}
