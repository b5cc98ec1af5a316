/*
 * Wraps only the partition set's file path and adds no other state.
 */
namespace DordeVio.Model
{
    public class MetaPartitionSet : MetaObject
    {
        public MetaPartitionSet() {}

        public MetaPartitionSet(string filePath)
        {
            FilePath = filePath;
        }
    }
}
