/*
 * Keeps per-user settings such as the basket disclaimer flag. It caches the current user's record
 * and reloads it whenever the current user id changes.
 */
using System.Linq;
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.DAL.Entities;
using DORVENEX.DAL.Interfaces;

namespace DORVENEX.Common.Services
{
    public class UserSettingsService : IUserSettingsService
    {
        private readonly IUserService _userService;
        private readonly IRepository<UserSettingsEntity> _userSettingsRepository;

        private UserSettingsEntity _userSettingsEntity;

        public UserSettingsService(IUserService userService, IRepository<UserSettingsEntity> userSettingsRepository)
        {
            _userService = userService;
            _userSettingsRepository = userSettingsRepository;
        }

        public bool IsBasketDisclaimerShown
        {
            get
            {
                return Get().IsBasketDisclaimerShown;
            }
            set
            {
                // Saves the whole entity, which also stores a record that Get first created in
                // memory.
                var entity = Get();
                entity.IsBasketDisclaimerShown = value;
                Save(entity);
            }
        }

        private UserSettingsEntity Get()
        {
            // The cache is stale when it is empty or when CurrentUser now has another UserId. For
            // example, after a switch from user 5 to user 8, the next read queries user 8's
            // record.
            if (_userSettingsEntity == null || _userSettingsEntity.UserId != _userService.CurrentUser.UserId)
            {
                _userSettingsEntity = _userSettingsRepository.GetAll(entity => entity.UserId == _userService.CurrentUser.UserId).FirstOrDefault();
                // With no stored record yet, a new one for the current user stays in memory until
                // a setter saves it.
                if (_userSettingsEntity == null)
                {
                    _userSettingsEntity = new UserSettingsEntity
                    {
                        UserId = _userService.CurrentUser.UserId
                    };
                }
            }

            return _userSettingsEntity;
        }

        private void Save(UserSettingsEntity userSettingsEntity)
        {
            _userSettingsRepository.Save(userSettingsEntity);
        }
    }
}
