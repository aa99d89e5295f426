/*
 * Result envelope holding a status code, a message and a payload; UsersAdminAppService leaves Data
 * unset on NotExist.
 */
using QuaviNia.XTime.Enum;

namespace QuaviNia.XTime;

/// <summary>
/// 统一返回结果
/// </summary>
public class ResponseData<T>
{
    public ResponseStatus Status { get; set; }

    public string Message { get; set; }

    public T Data { get; set; }
}
