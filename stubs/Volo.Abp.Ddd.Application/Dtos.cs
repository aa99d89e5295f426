// Stand-in for Volo.Abp.Ddd.Application.Contracts' paging DTOs and the PageBy extension.
namespace Volo.Abp.Application.Dtos;

/// <summary>
/// Unlike ABP's request DTO, this one has no Sorting property and no range check on MaxResultCount.
/// </summary>
public class PagedResultDto<T>
{
    public long TotalCount { get; set; }

    public IReadOnlyList<T> Items { get; set; } = new List<T>();

    public PagedResultDto()
    {
    }

    public PagedResultDto(long totalCount, IReadOnlyList<T> items)
    {
        TotalCount = totalCount;
        Items = items;
    }
}

public class PagedAndSortedResultRequestDto
{
    public int SkipCount { get; set; }

    public int MaxResultCount { get; set; } = 10;
}

public static class PagedAndSortedResultRequestDtoExtensions
{
    public static IQueryable<T> PageBy<T>(this IQueryable<T> query, PagedAndSortedResultRequestDto request)
    {
        return query.PageBy(request.SkipCount, request.MaxResultCount);
    }
}
