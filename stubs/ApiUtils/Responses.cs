// Stand-in for the maker's GALREVAN.Framework (ApiUtils.Responses): not the maker's code, only what this service uses.
using System;
using System.Collections.Generic;
using GALREVAN.Framework.Common;
using Microsoft.AspNetCore.Http;

namespace GALREVAN.Framework.ApiUtils.Responses
{
    public class ResponseObject<T>
    {
        public ResponseObject(T data, string message = "Success", int code = StatusCodes.Status200OK)
        {
            Data = data;
            Message = message;
            Code = code;
        }

        public int Code { get; set; }

        public string Message { get; set; }

        public T Data { get; set; }
    }

    public class ResponsePagination<T> : ResponseObject<Pagination<T>>
    {
        public ResponsePagination(Pagination<T> data) : base(data)
        {
        }
    }

    public class ResponseDelete
    {
        public Guid Id { get; set; }

        public string Name { get; set; }
    }

    public class ResponseDeleteMulti
    {
        public List<ResponseDelete> Items { get; set; }
    }
}
