using System;

namespace Zenvavan.TalvaVel.Tools.Model.Parameter
{
    /// <summary>
    /// The definitions of this product's shared parameters. IdNumber is an integer parameter, all
    /// others are text.
    /// </summary>
    public class ListOfParameters
    {
        private ListOfParameters()
        {
        }

        public static ListOfParameters Get { get; } = new ListOfParameters();

        public Parameter ProjectName { get; } = new Parameter { Name = "ProjectName", Guid = new Guid("2843bc6d-a4dd-4503-b2cc-d41bb468394b") };
        public Parameter SiteArea { get; } = new Parameter { Name = "SiteArea", Guid = new Guid("5e08be02-e1a4-4ff3-ad29-f493f574243f") };
        public Parameter OldAltitude0Level { get; } = new Parameter { Name = "OldAltitude0Level", Guid = new Guid("7770dc7a-9838-487e-93ad-973443a6a254") };
        public Parameter HeightBuilding { get; } = new Parameter { Name = "HeightBuilding", Guid = new Guid("6c58c200-1b22-4458-a778-6409c0e65b1f") };
        public Parameter OldX { get; } = new Parameter { Name = "OldX", Guid = new Guid("aa61d768-a4e8-4446-84d6-a3be918eb17f") };
        public Parameter OldY { get; } = new Parameter { Name = "OldY", Guid = new Guid("e3d1e963-b1f8-4f3c-b106-eac2cec61537") };
        public Parameter DateStart { get; } = new Parameter { Name = "DateStart", Guid = new Guid("09207d92-f588-4c5a-9969-912a076fc384") };
        public Parameter CacheNameFloor { get; } = new Parameter { Name = "Cash_NameFloor", Guid = new Guid("c9b147d7-c60e-45d0-942b-094402bea295") };
        public Parameter CacheFloorElevation { get; } = new Parameter { Name = "Cash_FloorElevation", Guid = new Guid("0dea3975-d556-4990-9af4-26dc8f6f6600") };
        public Parameter CacheIsUnderground { get; } = new Parameter { Name = "Cash_IsUnderground", Guid = new Guid("e0b2e068-df2f-4380-af4e-5cfc18e5ffc9") };
        public Parameter CacheNameBuilding { get; } = new Parameter { Name = "Cash_NameBuilding", Guid = new Guid("2caacae1-3c5a-4b3d-9ee3-91deaf1fd594") };
        public Parameter CacheNumberBuilding { get; } = new Parameter { Name = "Cash_NumberBuilding", Guid = new Guid("e464d109-95d2-436a-a6f0-645b7f3f0876") };
        public Parameter CacheAltitude0Level { get; } = new Parameter { Name = "Cash_Altitude0Level", Guid = new Guid("98c6a23f-12e7-4d00-8129-faf54d2dd850") };
        public Parameter CacheListTypicalLevels { get; } = new Parameter { Name = "Cash_ListTypicalLevels", Guid = new Guid("84f0e505-c272-4ffd-ad29-b59c93d83eaa") };
        public Parameter IdNumber { get; } = new Parameter { Name = "IdNumber", Guid = new Guid("5b73b2c7-afbc-469b-af96-b0ed49bbbfcd") };
        public Parameter ApartmentNumber { get; } = new Parameter { Name = "ApartmentNumber", Guid = new Guid("ebc53c5f-e485-4660-bcae-ba8fb53f1226") };
        public Parameter State { get; } = new Parameter { Name = "State", Guid = new Guid("75447dbb-5597-496c-95f3-b16fe5ae3ff2") };
        public Parameter OldFloorElevation { get; } = new Parameter { Name = "OldFloorElevation", Guid = new Guid("50bf71d6-5fa5-4ed9-a925-aa47e028fd53") };
        public Parameter RoomCodeRenewed { get; } = new Parameter { Name = "RoomCodeRenewed", Guid = new Guid("d5d6d0dc-ff39-43ca-901b-427cc27543eb") };
        public Parameter RoomCategoryRenewed { get; } = new Parameter { Name = "RoomCategoryRenewed", Guid = new Guid("6799f02d-da9d-48ba-847f-901e2bd7e58d") };
        public Parameter RoomCodeBefore { get; } = new Parameter { Name = "RoomCodeBefore", Guid = new Guid("ff2ab2b3-6fb7-4937-b919-f7097165d3c9") };
        public Parameter RoomCategoryBefore { get; } = new Parameter { Name = "RoomCategoryBefore", Guid = new Guid("c154d6ec-78c2-4019-a539-ed4b068e7fd1") };
    }
}
