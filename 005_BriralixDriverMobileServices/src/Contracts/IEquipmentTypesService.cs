/*
 * Declares one synchronous call, taking no arguments, that returns a list of equipment types
 * without a task to await.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services.Implementation;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Data;

namespace Briralix.DriverMobile.Services.Contracts
{
    public interface IEquipmentTypesService
    {
        List<EquipmentType> List();
    }
}
