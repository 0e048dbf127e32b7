-- ZennoVel: the layout of the reminder (439 "Mahnung schreiben..."), stored as the report template
-- "Mahnung": a FastReport report of the data and parameters that ReportCreatorReminder registers
-- (the client, the debtor account, the ticked open items and their open total).
SET @key = 'Mahnung', @number = '1', @name = 'Mahnung', @description = 'Mahnung der offenen Posten eines Debitors', @template =
'<?xml version="1.0" encoding="utf-8"?>
<Report ReportInfo.Name="Mahnung">
  <Dictionary>
    <BusinessObjectDataSource Name="OpenItems" ReferenceName="OpenItems" Enabled="true">
      <Column Name="Number" DataType="System.String"/>
      <Column Name="Name" DataType="System.String"/>
      <Column Name="Amount" DataType="System.Decimal"/>
      <Column Name="LastChange" DataType="System.DateTime"/>
    </BusinessObjectDataSource>
    <Parameter Name="MandatoryClient">
      <Parameter Name="Number" DataType="System.String"/>
      <Parameter Name="Name" DataType="System.String"/>
      <Parameter Name="Description" DataType="System.String"/>
    </Parameter>
    <Parameter Name="Account">
      <Parameter Name="Number" DataType="System.String"/>
      <Parameter Name="Name" DataType="System.String"/>
      <Parameter Name="Description" DataType="System.String"/>
    </Parameter>
    <Parameter Name="Date" DataType="System.DateTime"/>
    <Parameter Name="Amount" DataType="System.Decimal"/>
  </Dictionary>
  <ReportPage Name="Page1">
    <ReportTitleBand Name="ReportTitle1" Width="718.2" Height="189">
      <TextObject Name="TextMandatoryClient" Width="453.6" Height="18.9" Text="[MandatoryClient.Name]"/>
      <TextObject Name="TextDate" Left="567" Width="151.2" Height="18.9" Text="[Date]" Format="Date" HorzAlign="Right"/>
      <TextObject Name="TextAccount" Top="47.25" Width="453.6" Height="18.9" Text="[Account.Number] [Account.Name]"/>
      <TextObject Name="TextTitle" Top="85.05" Width="718.2" Height="28.35" Text="Mahnung" Font="Arial, 14pt, style=Bold"/>
      <TextObject Name="TextIntro" Top="113.4" Width="718.2" Height="37.8" Text="Sehr geehrte Damen und Herren, die folgenden Posten sind noch offen. Bitte begleichen Sie den offenen Betrag."/>
      <TextObject Name="TextHeaderNumber" Top="170.1" Width="113.4" Height="18.9" Text="Nummer" Font="Arial, 10pt, style=Bold"/>
      <TextObject Name="TextHeaderName" Left="113.4" Top="170.1" Width="340.2" Height="18.9" Text="Bezeichnung" Font="Arial, 10pt, style=Bold"/>
      <TextObject Name="TextHeaderDate" Left="453.6" Top="170.1" Width="113.4" Height="18.9" Text="Datum" Font="Arial, 10pt, style=Bold"/>
      <TextObject Name="TextHeaderAmount" Left="567" Top="170.1" Width="151.2" Height="18.9" Text="Betrag" HorzAlign="Right" Font="Arial, 10pt, style=Bold"/>
    </ReportTitleBand>
    <DataBand Name="Data1" Width="718.2" Height="18.9" DataSource="OpenItems">
      <TextObject Name="TextNumber" Width="113.4" Height="18.9" Text="[OpenItems.Number]"/>
      <TextObject Name="TextName" Left="113.4" Width="340.2" Height="18.9" Text="[OpenItems.Name]"/>
      <TextObject Name="TextLastChange" Left="453.6" Width="113.4" Height="18.9" Text="[OpenItems.LastChange]" Format="Date"/>
      <TextObject Name="TextAmount" Left="567" Width="151.2" Height="18.9" Text="[OpenItems.Amount]" Format="Number" HorzAlign="Right"/>
    </DataBand>
    <ReportSummaryBand Name="ReportSummary1" Width="718.2" Height="37.8">
      <TextObject Name="TextTotalCaption" Top="9.45" Width="567" Height="18.9" Text="Offener Betrag" Font="Arial, 10pt, style=Bold"/>
      <TextObject Name="TextTotal" Left="567" Top="9.45" Width="151.2" Height="18.9" Text="[Amount]" Format="Number" HorzAlign="Right" Font="Arial, 10pt, style=Bold"/>
    </ReportSummaryBand>
  </ReportPage>
</Report>';
INSERT INTO `report_template` (`key`, `time_creation`) VALUES (@key, NOW());
INSERT INTO `report_template_data` (`report_template`, `number`, `name`, `description`, `template`, `time_creation`)
VALUES (LAST_INSERT_ID(), @number, @name, @description, @template, NOW());
