<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="getAjaxdata.aspx.cs" Inherits="Academics_getAjaxdata" %>
