// Stand-in for Behave's IBehaveAsset: the designer asset's serialized data, as BehaveAsset implements it.
namespace Behave.Assets
{
    public interface IBehaveAsset
    {
        byte[] Data { get; set; }
        string Path { get; }
    }
}
