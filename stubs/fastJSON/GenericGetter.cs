// Stand-in for the fastJSON library: the getter delegate its serializer keeps per member.
namespace fastJSON
{
    public delegate object GenericGetter(object obj);
}
