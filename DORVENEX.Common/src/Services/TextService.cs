/*
 * Looks up lists of text lines by key in the dictionary returned by IRestTextService. When a key
 * is missing, it drops the TextInfo memory cache entry and tries the lookup once more.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DORVENEX.API.Interfaces;
using DORVENEX.Base.Enums;
using DORVENEX.Base.Interfaces;
using DORVENEX.Common.Enums;
using DORVENEX.Common.Interfaces.Data;

namespace DORVENEX.Common.Services
{
    public class TextService : ITextService
    {
        private readonly IRestTextService _restTextService;
        private readonly IMemoryCacheService _memoryCacheService;

        public TextService(IRestTextService restTextService, IMemoryCacheService memoryCacheService)
        {
            _restTextService = restTextService;
            _memoryCacheService = memoryCacheService;
        }

        public string GetString(string textKey)
        {
            var text = Get(textKey);
            if (text == null) { return null; }
            // Lines are joined with single spaces, so ["a", "b"] becomes "a b". An unknown key
            // gives an empty string.
            return string.Join(" ", text);
        }

        public string GetString(TextType textType)
        {
            // The enum overloads use the member name as the key.
            return GetString(textType.ToString());
        }

        public List<string> Get(TextType textType)
        {
            return Get(textType.ToString());
        }

        public List<string> Get(string textKey)
        {
            // GetOnce runs twice in either case, and each run blocks on GetTextInfo. An unknown
            // key ends as an empty list, never null.
            if (GetOnce(textKey) == null)
            {
                _memoryCacheService.Remove(MemoryCacheKey.TextInfo);
            }
            return GetOnce(textKey) ?? new List<string>();
        }

        private List<string> GetOnce(string textKey)
        {
            var dictionary = Task.Run(async () => await _restTextService.GetTextInfo()).Result;
            if (dictionary.ContainsKey(textKey))
            {
                return dictionary[textKey];
            }

            return null;
        }
    }
}
