// Stand-in for Volo.Abp.Ddd.Domain's aggregate roots and Volo.Abp.Auditing's IHasCreationTime.
using Volo.Abp.Data;

namespace Volo.Abp.Domain.Entities
{
    public abstract class AggregateRoot<TKey> : IHasExtraProperties
    {
        public TKey Id { get; protected set; }

        public ExtraPropertyDictionary ExtraProperties { get; set; } = new();
    }
}

namespace Volo.Abp.Domain.Entities.Auditing
{
    public abstract class CreationAuditedAggregateRoot<TKey> : AggregateRoot<TKey>, Volo.Abp.Auditing.IHasCreationTime
    {
        public DateTime CreationTime { get; set; }
    }
}

namespace Volo.Abp.Auditing
{
    /// <summary>
    /// Stamped by the repository on insert.
    /// </summary>
    public interface IHasCreationTime
    {
        DateTime CreationTime { get; set; }
    }
}
