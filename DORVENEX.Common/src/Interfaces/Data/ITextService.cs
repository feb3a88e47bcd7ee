/*
 * Gives shop texts by key or by TextType, either as one string or as a list.
 */
using System.Collections.Generic;
using DORVENEX.Common.Enums;

namespace DORVENEX.Common.Interfaces.Data
{
    public interface ITextService
    {
        string GetString(string textKey);

        string GetString(TextType textType);

        List<string> Get(TextType textType);
    }
}
