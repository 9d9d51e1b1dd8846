/*
 * Builds a licence object from licence options. The options are decrypted into JSON text, then
 * read through the configuration binder into an owner and a list of consortiums. These are handed
 * to the generator together with a fixed product name. Any failure along the way reaches the
 * caller as one business exception.
 */
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.Licence.Core.Abstractions;
using MELRONIX.DataPlatforms.Licence.Core.Entities;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace MELRONIX.DataPlatforms.Licence.Core.Factories
{
    public sealed class LicenceFactory : ILicenceFactory
    {
        public ILicence Create(LicenceOptions option)
        {
            try
            {
                ParseAdsLicence(option, out var owner, out var consortiums);
                return new Entities.Licence(LicenceGenerator.CreateLicence(owner, consortiums, "ATLAS Data Platform"));
            }
            catch (Exception)
            {
                // The caught exception is dropped, so callers get only this message and no inner
                // cause.
                throw new BusinessException("A fatal error has occured reading licence.");
            }
        }

        internal static void ParseAdsLicence(LicenceOptions option, out AdsMember owner, out List<AdsConsortium> consortiums)
        {
            string configuration = LicenceGenerator.DecryptLicence(option);
            var configurationRoot = new ConfigurationBuilder()
               .AddJsonStream(new MemoryStream(Encoding.UTF8.GetBytes(configuration)))
               .Build();

            owner = configurationRoot.GetSection("Owner").Get<AdsMember>();
            var consortiumBlock = configurationRoot.GetSection("Consortiums");
            // Each child of "Consortiums" is expected to wrap its data in a "Consortium" section;
            // a child lacking one binds to null in the list.
            consortiums = consortiumBlock.GetChildren().Select(section => section.GetSection("Consortium").Get<AdsConsortium>()).ToList();
        }
    }
}
