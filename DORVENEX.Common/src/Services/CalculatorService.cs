/*
 * Wraps the remote calculator service and maps its API models into common models. It returns the
 * calculator configuration, and for an event category and number of persons it returns the
 * computed products. No state is kept between calls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Models;
using DORVENEX.Common.Models.Mappers;
using DORVENEX.API.Interfaces;

namespace DORVENEX.Common.Services
{
   public class CalculatorService : ICalculatorService
   {
      private readonly IRestCalculatorService _restCalculatorService;

      public CalculatorService(IRestCalculatorService restCalculatorService)
      {
         _restCalculatorService = restCalculatorService;
      }

      public async Task<CalculatorConfiguration> GetCalculatorConfiguration()
      {
         var apiConfiguration = await _restCalculatorService.GetCalculatorConfiguration();
         return CalculatorConfigurationMapper.Map(apiConfiguration);
      }

      public async Task<IList<Product>> Calculate(CalculatorCategory category, int numberOfPersons)
      {
         // Only the category Id is sent. The rest of the category object is unused.
         var apiProducts = await _restCalculatorService.CalculateEvent(category.Id, numberOfPersons);
         var products = apiProducts.Select(apiProduct => ProductMapper.Map(apiProduct));
         // ToArray maps each product once and returns a fixed-size array as the IList.
         return products.ToArray();
      }
   }
}
