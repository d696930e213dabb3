// Stand-in for protobuf-csharp-port's ByteString and the namespaces the network files import (nothing in them is used).
namespace Google.ProtocolBuffers
{
    public sealed class ByteString
    {
    }
}

namespace Google.ProtocolBuffers.Descriptors
{
}

namespace Google.ProtocolBuffers.DescriptorProtos
{
}

namespace Google.ProtocolBuffersLite
{
}
