/*
 * Registers AutoMapper maps that turn the detector config interface into DetectorConfigEntity, and
 * that entity into the sensor detector config interface.
 */
using AutoMapper;
using ClassHelper;
using DatabaseEntity.dbKSP3;

namespace TALVIRIX.DesktopApp.Mappers
{
    public class DetectorConfigEntityProfile : ProfileHelper
    {
        public DetectorConfigEntityProfile()
        {
            CreateMap<IDetectorConfigEntity, DetectorConfigEntity>();

            CreateMap<DetectorConfigEntity, DTO.Interfaces.ISensorDetectorConfig>();
        }
    }
}
