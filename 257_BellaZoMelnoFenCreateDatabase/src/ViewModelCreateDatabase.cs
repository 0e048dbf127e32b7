/*
 * Holds the values for creating a new database and checks them again whenever one changes. Each
 * settable property goes through SetAndValidate, which runs Validate only when Set reports a
 * change. Validate asks GetStatus for the first problem and publishes it as Status and CanAccept.
 * GetStatus checks in a fixed order: first that a server and creation login are present, then the
 * validator's connection and permission checks, then that the new database values are present, and
 * last whether the database or user already exists. The one validator is reused, and its
 * connection values are overwritten before every check.
 */
using System.Collections.ObjectModel;
using BellaZo.MelnoFen.CreateDatabase.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.CreateDatabase
{
    /// <summary>
    /// The values for a new database: the server and the administrator's login that creates it,
    /// the database, the program's user and password for it and the name of the connection.
    /// Every change checks the values against the server; CanAccept and Status tell the result.
    /// </summary>
    public class ViewModelCreateDatabase : TemplateModel
    {
        private readonly IDatabaseCreationValueValidator _validator;

        public ViewModelCreateDatabase(IDatabaseCreationValueValidator validator)
        {
            Condition.ArgumentIsNotNull(validator, nameof(validator));
            _validator = validator;
            // Validates at construction so that CanAccept and Status already describe the unset
            // values before any property is assigned.
            Validate();
        }

        public bool CanAccept
        {
            get => Get(() => CanAccept);
            private set => Set(value, () => CanAccept);
        }

        public string CreationPassword
        {
            get => Get(() => CreationPassword);
            set => SetAndValidate(value, () => CreationPassword);
        }

        public string CreationUser
        {
            get => Get(() => CreationUser);
            set => SetAndValidate(value, () => CreationUser);
        }

        public string Database
        {
            get => Get(() => Database);
            set => SetAndValidate(value, () => Database);
        }

        public string DatabasePassword
        {
            get => Get(() => DatabasePassword);
            set => SetAndValidate(value, () => DatabasePassword);
        }

        public string DatabaseUser
        {
            get => Get(() => DatabaseUser);
            set => SetAndValidate(value, () => DatabaseUser);
        }

        public string Name
        {
            get => Get(() => Name);
            set => SetAndValidate(value, () => Name);
        }

        public uint? Port
        {
            get => Get(() => Port);
            set => SetAndValidate(value, () => Port);
        }

        public string Server
        {
            get => Get(() => Server);
            set => SetAndValidate(value, () => Server);
        }

        public string Status
        {
            get => Get(() => Status);
            private set => Set(value, () => Status);
        }

        /// <summary>
        /// The templates a new database can start from.
        /// </summary>
        public ObservableCollection<string> Templates { get; } = new ObservableCollection<string>();

        private void SetAndValidate<T>(T value, System.Linq.Expressions.Expression<System.Func<T>> property)
        {
            // Set returns whether the value changed, so assigning an equal value does not run the
            // server checks again.
            if (Set(value, property))
            {
                Validate();
            }
        }

        private void Validate()
        {
            var status = GetStatus();
            // A null status means every check passed. The empty string is shown in its place so
            // that Status never holds null.
            CanAccept = status == null;
            Status = status ?? string.Empty;
        }

        /// <summary>
        /// What keeps the values from being accepted; null when nothing does.
        /// </summary>
        private string GetStatus()
        {
            // These local checks come first, so the validator is never asked to connect without a
            // server or a login. Port and password may be empty.
            if (Server.IsNullOrWhiteSpace() || CreationUser.IsNullOrWhiteSpace())
            {
                return Resources.StatusMissingServer;
            }
            _validator.Server = Server;
            _validator.Port = Port;
            _validator.User = CreationUser;
            _validator.Password = CreationPassword;
            // The connection is tested before the permission check, and both come before the
            // database values are looked at. A missing database name is therefore reported only
            // once the login works.
            if (!_validator.IsValidDatabaseConnection())
            {
                return Resources.StatusConnectionInvalid;
            }
            if (!_validator.IsAllowedToCreateDatabase())
            {
                return Resources.StatusCreateDatabaseNotAllowed;
            }
            if (Database.IsNullOrWhiteSpace() || DatabaseUser.IsNullOrWhiteSpace() || Name.IsNullOrWhiteSpace())
            {
                return Resources.StatusMissingCreationValues;
            }
            // Example: if a database "payroll" already exists on the server, Status becomes
            // StatusDatabaseExists formatted with "payroll", and CanAccept becomes false.
            if (_validator.ExistsDatabase(Database))
            {
                return string.Format(Resources.StatusDatabaseExists, Database);
            }
            if (_validator.ExistsUser(DatabaseUser))
            {
                return string.Format(Resources.StatusUserExists, DatabaseUser);
            }
            return null;
        }
    }
}
