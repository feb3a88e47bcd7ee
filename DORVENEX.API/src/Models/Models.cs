/*
 * Status types: BaseStatus holds an error code, message and success flag and can copy itself, and
 * CustomerStatus adds four customer flags.
 */
using DORVENEX.API.Interfaces;
using Newtonsoft.Json;

namespace DORVENEX.API.Models
{
	public class CustomerStatus : BaseStatus
	{
        public bool IsGrosskunde { get; set; }

        public bool IsAppLoginDisabled { get; set; }

        public bool IsPalette { get; set; }

        public bool IsDoOrderAllowed { get; set; }
	}

    public class BaseStatus : IBaseStatus
    {
        public string ErrorCode { get; set; }

        public string ErrorMessage { get; set; }

        public bool IsSuccess { get; set; }

        public IBaseStatus Clone()
        {
            // MemberwiseClone keeps the runtime type, so cloning a ServerStatus returns a
            // ServerStatus.
            return MemberwiseClone() as IBaseStatus;
        }
    }
}
