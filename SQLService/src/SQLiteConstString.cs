/*
 * Holds SQLite DDL strings that build the card, folder, sharing, message, user and group tables.
 * Each uses CREATE TABLE IF NOT EXISTS, so running one against a database that already has the
 * table changes nothing. None declares a foreign key, so they can run in any order.
 */
namespace SQLService
{
    public class SQLiteConstString
    {
        #region SQLite create table string

        /// <summary>
        /// card_id as INTEGER PRIMARY KEY aliases SQLite's rowid, so an insert that omits it gets
        /// the next free id. SQLite does not enforce the VARCHAR lengths here or elsewhere in these
        /// strings.
        /// </summary>
        public const string CreateBusinessCardString = "CREATE TABLE IF NOT EXISTS [ts_card_info] ([card_id] INTEGER  NOT NULL PRIMARY KEY,[card_front_path] VARCHAR(1024)  NULL,[card_front_thumb] VARCHAR(1024)  NULL,[card_back_path] VARCHAR(1024)  NULL,[card_back_thumb] VARCHAR(1024)  NULL,[card_message] VARCHAR(1024)  NULL,[card_remark] VARCHAR(1024)  NULL,[card_version] VARCHAR(4)  NULL,[folder_id] BIGINT(20)  NULL,[status] VARCHAR(2)  NULL,[create_user_id] INTEGER(11)  NULL,[create_user] VARCHAR(50)  NULL,[create_date] TIMESTAMP  NULL,[update_user] VARCHAR(50)  NULL,[update_date] TIMESTAMP  NULL);";

        /// <summary>
        /// AUTOINCREMENT keeps ids of deleted rows from being reused. The UNIQUE pair makes a
        /// second insert of the same path for the same card fail, but rows with NULL card_id never
        /// collide, as SQLite treats NULLs as distinct.
        /// </summary>
        public const string CreateCardAttachString = "CREATE TABLE IF NOT EXISTS [ts_card_attachment] ([card_attachment_id] INTEGER  NOT NULL PRIMARY KEY AUTOINCREMENT,[card_attachment_path] VARCHAR(512)  NULL,[card_id] BIGINT(20)  NULL,[status] VARCHAR(2)  NULL,[create_user_id] INTEGER(11)  NULL,[create_user] VARCHAR(50)  NULL,[create_date] TIMESTAMP  NULL,[update_user] VARCHAR(50)  NULL,[update_date] TIMESTAMP  NULL,CONSTRAINT attachment UNIQUE (card_id ASC, card_attachment_path ASC));";

        /// <summary>
        /// Written with double-quoted identifiers, unlike the bracketed ones elsewhere. The
        /// uniqueness key is value, type and card together, so the same value may repeat under a
        /// different type or card; type and value are the only NOT NULL columns besides the id.
        /// </summary>
        public const string CreateCardDetailString = "CREATE TABLE IF NOT EXISTS [ts_card_detail_info] (\"card_detail_info_id\" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,\"card_detail_info_type\" VARCHAR(128) NOT NULL,\"card_detail_info_name\" VARCHAR(128),\"card_detail_info_value\" VARCHAR(128) NOT NULL, \"card_id\" BIGINT(20),\"status\" VARCHAR(2),\"create_user\" VARCHAR(50),\"create_date\" TIMESTAMP,\"update_user\" VARCHAR(50),\"update_date\" TIMESTAMP,CONSTRAINT \"unique\" UNIQUE (\"card_detail_info_value\" ASC, \"card_detail_info_type\" ASC, \"card_id\" ASC));";

        /// <summary>
        /// Keeps each attribute name and value in two columns, the plain one and an _en one, with
        /// no uniqueness rule, so duplicate rows are accepted.
        /// </summary>
        public const string CreateCardAttributeString = "CREATE TABLE IF NOT EXISTS [ts_card_attribute] ([card_attribute_id] INTEGER  NOT NULL PRIMARY KEY,[attribute_name] VARCHAR(128)  NULL,[attribute_name_en] VARCHAR(128)  NULL,[attribute_value] VARCHAR(128)  NULL,[attribute_value_en] VARCHAR(128)  NULL,[status] VARCHAR(2)  NULL,[create_date] TIMESTAMP  NULL);";

        /// <summary>
        /// Content and message_type are required, while group_id, user_id and card_id are all
        /// nullable, so a row may carry any combination of them.
        /// </summary>
        public const string CreateCardMessageString = "CREATE TABLE IF NOT EXISTS [ts_card_message] ([card_message_id] INTEGER  NOT NULL PRIMARY KEY,[card_message_content] TEXT  NOT NULL,[message_type] VARCHAR(2)  NOT NULL,[group_id] INTEGER(11)  NULL,[user_id] INTEGER(11)  NULL,[card_id] BIGINT(20)  NULL,[status] VARCHAR(2)  NULL,[create_user_id] INTEGER(11)  NULL,[create_user] VARCHAR(50)  NULL,[create_date] TIMESTAMP  NULL,[update_user] VARCHAR(50)  NULL,[update_date] TIMESTAMP  NULL);";

        /// <summary>
        /// Both card_message_id and user_id are NOT NULL, but no UNIQUE rule stops the same pair
        /// being inserted twice.
        /// </summary>
        public const string CreateMessageReadString = "CREATE TABLE IF NOT EXISTS [ts_card_message_read] ([card_message_read_id] INTEGER  NOT NULL PRIMARY KEY,[card_message_id] BIGINT(20)  NOT NULL,[user_id] INTEGER(11)  NOT NULL,[create_date] TIMESTAMP  NULL);";

        /// <summary>
        /// No uniqueness on card_id, so repeated views of one card add separate rows.
        /// </summary>
        public const string CreateCardRecentViewString = "CREATE TABLE IF NOT EXISTS [ts_card_recent_view] ([card_recent_view_id] INTEGER  NOT NULL PRIMARY KEY,[card_id] BIGINT(20)  NULL,[folder_id] BIGINT(20)  NULL,[status] VARCHAR(2)  NULL,[create_user_id] INTEGER(11)  NULL,[create_user] VARCHAR(50)  NULL,[create_date] TIMESTAMP  NULL);";

        /// <summary>
        /// Two UNIQUE keys cover user shares and group shares. Since NULLs are distinct, a row with
        /// NULL shared_group_id never trips share_group_index, and a row with NULL shared_user_id
        /// never trips share_user_index.
        /// </summary>
        public const string CreateCardShareString = "CREATE TABLE IF NOT EXISTS [ts_card_share] ([card_share_id] INTEGER  NOT NULL PRIMARY KEY,[share_user_id] INTEGER(11)  NULL,[shared_user_id] INTEGER(11)  NULL,[shared_group_id] INTEGER(11)  NULL,[folder_id] INTEGER(11)  NULL,[share_message] VARCHAR(1024)  NULL,[card_id] BIGINT(20)  NULL,[status] VARCHAR(2)  NULL,[create_user] VARCHAR(50)  NULL,[create_date] TIMESTAMP  NULL,[update_user] VARCHAR(50)  NULL,[update_date] TIMESTAMP  NULL,CONSTRAINT [share_user_index] UNIQUE([share_user_id] ASC, [shared_user_id] ASC, [card_id] ASC, [folder_id] ASC),CONSTRAINT [share_group_index] UNIQUE([share_user_id] ASC, [shared_group_id] ASC, [card_id] ASC, [folder_id] ASC));";

        public const string CreateCardShareDeleteString = "CREATE TABLE IF NOT EXISTS [ts_card_shared_delete] ([card_share_delete_id] INTEGER  NOT NULL PRIMARY KEY,[card_id] BIGINT(20)  NULL,[folder_id] BIGINT(20)  NULL,[shared_user_id] INTEGER(11)  NULL,[create_date] TIMESTAMP  NULL);";

        public const string CreateClientVersionString = "CREATE TABLE IF NOT EXISTS [ts_client_version_manage] ([id] INTEGER  NOT NULL PRIMARY KEY,[version_name] BIGINT(20)  NULL,[version_path] INTEGER(11)  NULL,[version_number] VARCHAR(1024)  NULL,[status] INTEGER(11)  NULL,[create_date] TIMESTAMP  NULL);";

        /// <summary>
        /// The card_id and group_id pair is unique, so linking one card to one group twice fails.
        /// </summary>
        public const string CreateGroupFolderLinkString = "CREATE TABLE IF NOT EXISTS [ts_group_folder_card_link] ([folder_card_link_id] INTEGER  NOT NULL PRIMARY KEY,[card_id] BIGINT(20)  NULL,[group_id] INTEGER(11)  NULL,[remark] VARCHAR(1024)  NULL,[create_user_id] INTEGER(11)  NULL,[create_user] VARCHAR(50)  NULL,[create_date] TIMESTAMP  NULL,CONSTRAINT [card_group_index] UNIQUE([card_id] ASC, [group_id] ASC));";

        /// <summary>
        /// The only table with column defaults: when an insert omits create_date, it is filled with
        /// SQLite's CURRENT_TIMESTAMP, a UTC 'YYYY-MM-DD HH:MM:SS' text value.
        /// </summary>
        public const string CreateCardFolderString = "CREATE TABLE IF NOT EXISTS [ts_owner_folder] ([folder_id] INTEGER  NOT NULL PRIMARY KEY,[folder_name] VARCHAR(128)  NULL,[parent_id] INTEGER(11)  NULL,[parent_name] VARCHAR(128)  NULL,[level] INTEGER(2)  NULL,[status] VARCHAR(2)  NULL,[user_mobile_number] VARCHAR(11)  NULL,[create_user_id] INTEGER(11)  NULL,[create_user] VARCHAR(50)  NULL,[create_date] TIMESTAMP  DEFAULT CURRENT_TIMESTAMP,[update_user] VARCHAR(50)  NULL,[update_date] TIMESTAMP  DEFAULT NULL);";

        /// <summary>
        /// Unlike the group link table, this one has no UNIQUE rule, so the same card can be linked
        /// to one folder more than once.
        /// </summary>
        public const string CreateFolderCardLinkString = "CREATE TABLE IF NOT EXISTS [ts_owner_folder_card_link] ([folder_card_link_id] INTEGER  NOT NULL PRIMARY KEY,[card_id] BIGINT(20)  NULL,[folder_id] INTEGER(11)  NULL,[folder_name] VARCHAR(128)  NULL,[status] VARCHAR(2)  NULL,[create_user_id] INTEGER(11)  NULL,[create_user] VARCHAR(50)  NULL,[create_date] TIMESTAMP  NULL,[update_user] VARCHAR(50)  NULL,[update_date] TIMESTAMP  NULL);";

        public const string CreateUserString = "CREATE TABLE IF NOT EXISTS [ts_user] ([user_id] INTEGER  NOT NULL PRIMARY KEY,[user_name] VARCHAR(128)  NULL,[user_password] VARCHAR(128)  NULL,[mobile_number] INTEGER(11)  NULL,[avatar] VARCHAR(128)  NULL,[open_id] INTEGER(11)  NULL,[email] VARCHAR(128)  NULL,[status] VARCHAR(2)  NULL,[login_date] TIMESTAMP  NULL,[create_user] VARCHAR(50)  NULL,[create_date] TIMESTAMP  NULL,[update_user] VARCHAR(50)  NULL,[update_date] TIMESTAMP  NULL);";

        public const string CreateGroupUserString = "CREATE TABLE IF NOT EXISTS [ts_user_group] ([user_group_id] INTEGER  NOT NULL PRIMARY KEY,[group_id] INTEGER(11)  NULL,[root_id] INTEGER(11)  NULL,[user_id] INTEGER(11)  NULL,[user_type] VARCHAR(2)  NULL,[status] VARCHAR(2)  NULL,[create_user_id] VARCHAR(50)  NULL,[create_user] VARCHAR(50)  NULL,[create_date] TIMESTAMP  NULL);";

        public const string CreateGroupString = "CREATE TABLE IF NOT EXISTS [ts_group] ([group_id] INTEGER  NOT NULL PRIMARY KEY,[group_name] INTEGER(11)  NULL,[parent_id] INTEGER(11)  NULL,[parent_all_id] INTEGER(11)  NULL,[root_id] VARCHAR(2)  NULL,[status] VARCHAR(2)  NULL,[create_user] VARCHAR(50)  NULL,[create_date] TIMESTAMP  NULL);";

        #endregion
    }
}
