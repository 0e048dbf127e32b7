/*
 * Base class for testing a plugin data model against mocked infrastructure.
 * GivenTestSelectBasePrerequisites builds, in a fixed order, mocks of the unsafe and safe facades,
 * a user model, a one-row DataTable, the namespace value and a direct-data mock whose read returns
 * that table, then lets the subclass create the plugin. Subclasses supply the columns, row values,
 * namespace and facade setup, and the When/Then steps. Later steps read earlier ones through Get,
 * so the order matters.
 */
using Moq;
using MelnoFen.Kernel.Interfaces;
using BellaZo.MelnoFen.Lib;
using System;
using System.Data;

namespace MelnoFen.Base.Tests
{
    public abstract class TemplatePluginModelTest : TestBase
    {
        /// <summary>
        /// A key in the given store, not the namespace itself; the real namespace is stored under
        /// this name.
        /// </summary>
        protected const string NAMESPACE_UNDER_TEST = "NamespaceUnderTest";

        protected abstract string AssignNamespaceUnderTest();

        protected virtual void CreateDataRow()
        {
            var dataTable = Get<DataTable>();

            var dataRow = dataTable.NewRow();

            // The id and user_creation values are both 1, matching the user model mock, which
            // resolves user 1 to "TestUser".
            dataRow["id"] = 1;

            CustomizeDataRow(dataRow);

            dataRow["user_creation"] = 1;
            dataRow["time_creation"] = DateTime.Now;

            dataTable.Rows.Add(dataRow);
        }

        protected abstract void CustomizeDataRow(DataRow dataRow);

        protected abstract void CustomizeDataTable(DataTable dataTable);

        internal virtual void GivenDataTable()
        {
            var dataTable = new DataTable("data_table");

            dataTable.Columns.Add("id", typeof(int));

            CustomizeDataTable(dataTable);

            dataTable.Columns.Add("user_creation", typeof(int));
            dataTable.Columns.Add("time_creation", typeof(DateTime));

            Given(dataTable);
        }

        protected abstract void GivenPluginUnderTest();

        protected void GivenTestSelectBasePrerequisites()
        {
            // Subclass prerequisites run first, so they cannot depend on the mocks given below.
            GivenSpecificTestPrerequisites();

            GivenMockPluginModelFacadeUnSafe();
            GivenMockPluginModelFacadeSafe();
            GivenMockPluginModelUser();
            // The table must exist before CreateDataRow, which reads it with Get<DataTable>().
            GivenDataTable();
            CreateDataRow();

            Given(NAMESPACE_UNDER_TEST, AssignNamespaceUnderTest());

            // Must follow the table and the namespace, because the read setup reads both.
            GivenMockPluginDirectData();

            // The plugin is created last, so it can read every mock given above.
            GivenPluginUnderTest();
        }

        protected abstract void GivenSpecificTestPrerequisites();

        protected void WhenInitPluginUnderTest<T>() where T : IPlugin => Get<T>().Init();

        /// <summary>
        /// Raises DatabaseOpened on the mock, reaching handlers the plugin attached to the mocked
        /// object.
        /// </summary>
        protected void WhenRaiseDatabaseOpened() => Get<Mock<IPluginDirectData>>().Raise(pdd => pdd.DatabaseOpened += null, EventArgs.Empty);

        internal virtual void SetupMockPluginDirectData() => Get<Mock<IPluginDirectData>>().Setup(pdd => pdd.ExecuteRead(Get<string>(NAMESPACE_UNDER_TEST), "select", 0)).Returns(new[] { Get<DataTable>() });

        protected abstract void SetupMockPluginModelFacadeUnsafe(Mock<IPluginModelFacadeUnsafe> mock);

        private void GivenMockPluginDirectData()
        {
            Given(new Mock<IPluginDirectData>());

            SetupMockPluginDirectData();
        }

        private void GivenMockPluginModelFacadeSafe() => Given(new Mock<IPluginModelFacade>());

        private void GivenMockPluginModelFacadeUnSafe()
        {
            var pluginModelFacadeUnSafe = new Mock<IPluginModelFacadeUnsafe>();

            // The subclass configures the mock before it is stored.
            SetupMockPluginModelFacadeUnsafe(pluginModelFacadeUnSafe);

            Given(pluginModelFacadeUnSafe);
        }

        private void GivenMockPluginModelUser()
        {
            var pluginModelUser = new Mock<IPluginModel<User>>();

            pluginModelUser.Setup(p => p.Lookup(1)).Returns(new User("TestUser"));

            Given(pluginModelUser);
        }

        protected abstract void ThenVerifyCallLoadDependedDatas();

        protected abstract void WhenExecuteSelect();

        protected abstract void WhenSetupPluginUnderTest();
    }
}
