using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.Licence.Core;
using MELRONIX.DataPlatforms.Licence.Core.Entities;
using MELRONIX.DataPlatforms.Licence.Core.Factories;
using MELRONIX.DataPlatforms.Licence.Core.Providers;
using MELRONIX.DataPlatforms.Licence.Core.Repositories;

namespace MELRONIX.DataPlatforms.Tests.LicenceCore;

public class LicenceTests
{
    private const string LicenceJson =
        """{ "Owner": { "Id": 7, "Name": "Team" }, "Consortiums": [ { "Consortium": { "Id": 3, "Name": "C", "Members": [ { "Id": 7, "Name": "Team" } ] } } ] }""";

    [Fact]
    public void A_licence_read_through_the_stand_in_is_invalid_and_never_registered()
    {
        var licence = new LicenceFactory().Create(new LicenceOptions(LicenceJson, ""));
        var validator = new LicenceValidator();

        // Validate gives one message. The option and consortium checks fail, even for consortium
        // 3, which the JSON names.
        Assert.Equal(["Invalid Licence"], validator.Validate(licence));
        Assert.False(validator.ValidateOption(licence, "Recording"));
        Assert.False(validator.ValidateConsortium(licence, 3));

        // Adding an invalid licence leaves nothing registered, so Provide throws.
        new LicenceSaver().Add(licence);
        Assert.Equal("Licence not registered!", Assert.Throws<BusinessException>(() => new LicenceProvider().Provide()).Message);
    }
}
