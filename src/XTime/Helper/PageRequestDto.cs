/*
 * Page number and page size, starting at page 1 with 10 rows; GetSkipCount gives the rows to skip,
 * so page 3 of size 10 skips 20.
 */
namespace QuaviNia.XTime.Helper;

/// <summary>
/// 分页请求，页码从 1 开始
/// </summary>
public class PageRequestDto
{
    public int PageIndex { get; set; } = 1;

    public int PageSize { get; set; } = 10;

    public int GetSkipCount()
    {
        return (PageIndex - 1) * PageSize;
    }
}
