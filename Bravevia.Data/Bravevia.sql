-- Bravevia database: the tables that the typed table adapters read and write.
CREATE TABLE [UserData] (
    DataId uniqueidentifier NOT NULL PRIMARY KEY,
    Template ntext NULL,
    FolderId uniqueidentifier NOT NULL,
    Title nvarchar(2000) NULL,
    Author nvarchar(256) NULL,
    CreatedDate datetime NOT NULL,
    ModifiedBy nvarchar(256) NULL,
    ModifiedDate datetime NOT NULL,
    Archive int NOT NULL,
    KeyCode nvarchar(256) NOT NULL,
    TemplateName nvarchar(500) NULL,
    Status nvarchar(500) NULL,
    Sequence int NOT NULL
);
CREATE TABLE [Content] (
    DataId uniqueidentifier NOT NULL PRIMARY KEY,
    ContentData ntext NULL
);
CREATE TABLE [File] (
    FileId uniqueidentifier NOT NULL PRIMARY KEY,
    DataId uniqueidentifier NOT NULL,
    FileName nvarchar(500) NULL,
    FileData ntext NULL
);
CREATE TABLE [Folder] (
    FolderId uniqueidentifier NOT NULL PRIMARY KEY,
    WorkspaceId uniqueidentifier NOT NULL,
    FolderName nvarchar(500) NULL,
    ParentId uniqueidentifier NOT NULL,
    KeyCode nvarchar(256) NOT NULL
);
CREATE TABLE [Template] (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    Name nvarchar(500) NOT NULL,
    Definition ntext NULL
);
