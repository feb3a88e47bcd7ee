/*
 * Exposes the push notification flag of the single stored app settings record. The record is
 * loaded from the repository on first use and kept for the lifetime of the service.
 */
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.DAL.Entities;
using DORVENEX.DAL.Interfaces;

namespace DORVENEX.Common.Services
{
    public class AppSettingsService : IAppSettingsService
    {
        private readonly IRepository<AppSettingsEntity> _appSettingsRepository;
        
        private AppSettingsEntity _appSettingsEntity;

        public AppSettingsService(IRepository<AppSettingsEntity> appSettingsRepository)
        {
            _appSettingsRepository = appSettingsRepository;
        }

        public bool IsPushNotificationEnabled
        {
            get
            {
                return Get().IsPushNotificationEnabled;
            }
            set
            {
                // Ensures the cached entity is loaded, so the field below is set before it is
                // written.
                Get();
                _appSettingsEntity.IsPushNotificationEnabled = value;
                Save(_appSettingsEntity);
            }
        }

        private AppSettingsEntity Get()
        {
            // Only the first access reaches the repository; later reads and writes use the cached
            // object.
            if (_appSettingsEntity == null)
            {
                _appSettingsEntity = _appSettingsRepository.GetSingleInstance();
            }

            return _appSettingsEntity;
        }

        private void Save(AppSettingsEntity appSettingsEntity)
        {
            _appSettingsRepository.Save(appSettingsEntity);
        }
    }
}
