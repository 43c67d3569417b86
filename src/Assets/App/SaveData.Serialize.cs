/*
 * Reads and writes the save file's "SaveData" element: the device id, then the purchase records,
 * then the "Consumed" ids, in that order on both sides.
 */
namespace App
{
    internal partial class SaveData
    {
        private void Serialize(TinyXmlReader reader)
        {
            // Without the opening tag nothing is read and the object keeps its defaults.
            if (!reader.MatchTag("SaveData"))
                return;

            string value;
            if (reader.ReadString("DeviceId", out value))
                deviceId = value;
            // Reads purchase records for as long as "Purchase" tags follow, then "Consumed"
            // strings; the order matches the writer.
            while (reader.MatchTag("Purchase"))
            {
                PurchaseRecord record = new PurchaseRecord();
                record.Load(reader);
                BKPurchaseList.Add(record);
            }
            while (reader.ReadString("Consumed", out value))
                UnrefreshedPurchases.Add(value);
        }

        private void Serialize(TinyXmlWriter writer)
        {
            writer.WriteOpenTag("SaveData");
            writer.WriteString("DeviceId", deviceId ?? string.Empty);
            foreach (PurchaseRecord record in BKPurchaseList)
                record.Save(writer);
            foreach (string id in UnrefreshedPurchases)
                writer.WriteString("Consumed", id);
            writer.WriteCloseTag("SaveData");
        }
    }
}
