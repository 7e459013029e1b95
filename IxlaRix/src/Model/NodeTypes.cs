namespace IxlaRix.Model
{
    /// <summary>
    /// 分享树节点类型：组织分组或成员
    /// </summary>
    public enum NodeTypes
    {
        Group,
        Member
    }
}
