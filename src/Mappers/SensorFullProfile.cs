/*
 * Registers AutoMapper maps from DeviceConfigEntity to the sensor core and hover-information
 * interfaces, and from the sensor config interface back to the entity.
 */
using AutoMapper;
using ClassHelper;
using DatabaseEntity.dbKSP3;

namespace TALVIRIX.DesktopApp.Mappers
{
    public class SensorFullProfile : ProfileHelper
    {
        public SensorFullProfile()
        {
            CreateMap<DeviceConfigEntity, DTO.Interfaces.ISensorCore>();

            CreateMap<DeviceConfigEntity, DTO.Interfaces.ISensorHoverInfomation>();

            CreateMap<DTO.Interfaces.ISensorConfig, DeviceConfigEntity>();
        }
    }
}
